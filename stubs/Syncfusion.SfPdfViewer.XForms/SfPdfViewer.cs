// Stand-in for Syncfusion's SfPdfViewer (not served here): a plain stand-in of a renderer that
// keeps the document stream; the phone stand-in's screen shows its size and first bytes.
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty = BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer));

        public Stream InputFileStream { get => (Stream)GetValue(InputFileStreamProperty); set => SetValue(InputFileStreamProperty, value); }

        public void Unload()
        {
            InputFileStream?.Dispose();
            InputFileStream = null;
        }
    }
}
