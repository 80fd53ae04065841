using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    public partial class PdfViewPage : ContentPage
    {
        public PdfViewPage()
        {
            InitializeComponent();
        }


        protected override bool OnBackButtonPressed()
        {
            // The document is released only when the back button is pressed, so other ways of
            // leaving the page keep it loaded.
            pdfViewerControl.Unload();
            return base.OnBackButtonPressed();
        }
    }
}
