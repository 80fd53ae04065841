using Prism.Navigation;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    public partial class PdfViewPage : ContentPage, IDestructible
    {
        public PdfViewPage()
        {
            InitializeComponent();
        }


        protected override bool OnBackButtonPressed()
        {
            pdfViewerControl.Unload();
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// The page is gone, however it was left, so the document is released.
        /// </summary>
        public void Destroy()
        {
            pdfViewerControl.Unload();
        }
    }
}
