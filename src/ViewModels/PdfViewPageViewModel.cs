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
		/// async void, so a failed download or open is shown here as a toast, and the loading
		/// dialog is hidden on every path.
		/// </summary>
		async void Load(string name, string url)
        {
			var dialog = UserDialogs.Instance.Loading("加载中");

			try
			{
				string filePath = await WebApiHelper.DownLoadFileAsync(name, url);
				// Each call opens a new read stream on the downloaded file and replaces the
				// previous one.
				PdfDocumentStream = File.OpenRead(filePath);
			}
			catch (System.Exception e)
			{
				UserDialogs.Instance.Toast(string.IsNullOrEmpty(e.Message) ? "文件加载失败" : e.Message);
			}
			finally
			{
				dialog.Hide();
			}
		}

		/// <summary>
		/// The page is gone, so its file stream is closed.
		/// </summary>
		public override void Destroy()
		{
			PdfDocumentStream?.Dispose();
		}

		public Stream PdfDocumentStream
        {
            get { return m_pdfDocumentStream; }
            set { SetProperty(ref m_pdfDocumentStream, value); }
        }
    }
}
