using System.IO;
using Acr.UserDialogs;
using QuaviTix.Helper;
using Prism.Navigation;

namespace QuaviTix.ViewModels
{
    /// <summary>
    /// Shows a PDF that is first downloaded to a local file by name and url, then exposed as a
    /// stream for the view to bind to.
    /// </summary>
    public class PdfViewPageViewModel : ViewModelBase
    {
		private Stream m_pdfDocumentStream;

		public PdfViewPageViewModel(INavigationService navigationService) : base(navigationService)
        {

        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Navigation without a "url" key leaves PdfDocumentStream null, so nothing is loaded.
            if (parameters.ContainsKey("url"))
            {
				string name = parameters.GetValue<string>("name");
				string url = parameters.GetValue<string>("url");
                Load(name,url);
            }
        }

		/// <summary>
		/// async void, so an exception from the download is not caught here and the loading dialog
		/// stays open.
		/// </summary>
		async void Load(string name, string url)
        {
			var dialog = UserDialogs.Instance.Loading("加载中");

			string filePath = await WebApiHelper.DownLoadFileAsync(name, url);
			// Each call opens a new read stream on the downloaded file and replaces the previous
			// one.
			PdfDocumentStream = File.OpenRead(filePath);

			dialog.Hide();
		}

		public Stream PdfDocumentStream
        {
            get { return m_pdfDocumentStream; }
            set { SetProperty(ref m_pdfDocumentStream, value); }
        }
    }
}
