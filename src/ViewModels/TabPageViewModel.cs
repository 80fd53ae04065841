/*
 * Checks for a newer app version when the tab page is shown and offers to open the download
 * address. The constructor gets the installed version name from a platform helper and keeps "1.0"
 * if that call throws. CheckVersionAsync fetches the published version, and Download opens the
 * link at most once per cooldown.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Interface;
using QuaviTix.Models;
using Newtonsoft.Json.Linq;
using Prism.Navigation;
using RestSharp;
using System;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class TabPageViewModel : ViewModelBase
    {
        private string downloadUrl;
        private string currentVersionName = "1.0";
        private long oldStamp = 0; //第一次下载的时间戳

        public TabPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            try { 
                currentVersionName = DependencyService.Get<ICommonHelper>().GetVersionName();
            }
            catch(Exception e)
            {
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            CheckVersionAsync();
        }
		/// <summary>
        /// 检查新版本
        /// </summary>
        /// <returns></returns>
        async void CheckVersionAsync()
		{
            // The check is skipped on iOS; request and callback errors are swallowed, so a failed
            // check shows nothing.
            if (Device.RuntimePlatform == Device.iOS)
                return;

            try
            {
                RestRequest request = new RestRequest(Method.GET);
				await WebApiHelper.Execute<JObject>(Global.Version_Update_Url, request, (result) =>
				{
					if (result != null)
					{
						var releaseDateT = result.Value<string>("releaseDate");
						var versionNameT = result.Value<string>("versionName");
						var versionCodeT = result.Value<string>("versionCode");
						downloadUrl = Global.Version_Download_Url;

						// A positive comparison result opens the sheet, whose update button calls
						// Download.
						int isNew = BaseHelper.compareVersion(versionNameT, currentVersionName);
						if (isNew > 0)
						{
							ActionSheetConfig config = new ActionSheetConfig();
							config.Title = "发现新版本";
							string message = string.Format("发布日期：{0}\n发布版本：{1}", releaseDateT, versionNameT);
							config.SetMessage(message);
							config.SetCancel("稍后再说");
							config.SetDestructive("立即更新", Download);
							UserDialogs.Instance.ActionSheet(config);
						}
					}
				}, (error) =>
				{
				});
            }
            catch(Exception e)
            {
                
            };
        }

        public void Download()
        {
            long time = DateTime.UtcNow.Ticks; //这是时间戳

            // Ticks are 100 ns, so dividing by 1,000,000 gives tenths of a second; more than 2000
            // of them, about 200 seconds, must pass between opens. oldStamp starts at 0, so the
            // first tap always opens the link.
            long timetemp = (time - oldStamp) / 1000000;//距离上次下载的时间差

            if (timetemp > 2000)
            {
                oldStamp = time;

                Device.OpenUri(new Uri(downloadUrl));
            }
        }
    }

}
