/*
 * Shows one content item: OnNavigatedTo reads the title and content id, and LoadData fetches the
 * item and its attachments from the web API. Content is bound for display, Attachs holds the
 * attachments, and ShowAttachs toggles the attachment list, which AttachsCommand opens only when
 * there is at least one. Tapping an attachment opens PDFs in a viewer page and downloads other
 * files, and FeedbackCommand passes the same content id on to the feedback page.
 */
using QuaviTix.Helper;
using QuaviTix.Models;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Specialized;
using System.IO;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class NormalDetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// The Temp fields receive the TryGetValue output; ContentId keeps the last non-empty id,
        /// so a navigation without one leaves the earlier id and content in place.
        /// </summary>
        private string TitleTemp, ContentIdTemp, ContentId;
        private INavigationService navigationService;

        private ContentModel _content;
        private bool _showAttachs;

        public NormalDetailPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            this.navigationService = navigationService;
            Attachs = new MvvmHelpers.ObservableRangeCollection<SiteAttachModel>();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            parameters.TryGetValue<string>("Title", out TitleTemp);
            parameters.TryGetValue<string>("ContentId", out ContentIdTemp);

            if (TitleTemp != null)
                Title = TitleTemp;

            // A missing or empty id skips the load, so whatever was loaded before stays shown.
            if (!string.IsNullOrEmpty(ContentIdTemp))
            {
                ContentId = ContentIdTemp;

                LoadData();
            }
        }

        public ContentModel Content
        {
            get { return _content; }
            set
            {
                SetProperty(ref _content, value);
            }
        }

        public MvvmHelpers.ObservableRangeCollection<SiteAttachModel> Attachs { get; set; }

        public bool ShowAttachs
        {
            get
            {
                return _showAttachs;
            }

            set
            {
                SetProperty(ref _showAttachs, value);
            }
        }

        /// <summary>
        /// 详情异步获取
        /// </summary>
        private async void LoadData()
        {
            // Loading() shows the dialog straight away; both the success and the failure path hide
            // it.
            var loading = Acr.UserDialogs.UserDialogs.Instance.Loading();

            try
            {
                var result = await WebApiHelper.GETContentDetail(ContentId);
                loading.Hide();

                // Cleared only after the request succeeds; a null result empties the attachments
                // but keeps the previous Content.
                Attachs.Clear();

                if (result != null)
                {
                    // Writes the backing field, so SetProperty raises nothing; the explicit
                    // notifications below do that once the attachments are in.
                    _content = result;

                    if (result.Attachs != null)
                    {
                        Attachs.AddRange(result.Attachs, NotifyCollectionChangedAction.Add);
                    }

                    RaisePropertyChanged("Attachs");
                    RaisePropertyChanged("Content");

                }
            }
            catch (Exception ex)
            {
                // If the request throws, the clear above is never reached, so the previous
                // attachments and content remain; the toast uses the exception message or the
                // fallback text.
                loading.Hide();

                var msg = ex.Message;
                if (String.IsNullOrEmpty(msg))
                    msg = "数据请求失败，请返回重试";

                Acr.UserDialogs.UserDialogs.Instance.Toast(msg);
            }
        }

        private DelegateCommand<object> _unShowAttachsCommand;
        /// <summary>
        /// 取消显示附件
        /// </summary>
        public DelegateCommand<object> UnShowAttachsCommand =>
            _unShowAttachsCommand ?? (_unShowAttachsCommand = new DelegateCommand<object>(async (x) =>
            {
                ShowAttachs = false;
            }));

        private DelegateCommand<object> _attachsCommand;

        /// <summary>
        /// 附件按钮点击事件
        /// </summary>
        public DelegateCommand<object> AttachsCommand =>
        _attachsCommand ?? (_attachsCommand = new DelegateCommand<object>(async (x) =>
        {
            if (Attachs != null && Attachs.Count > 0)
            {
                ShowAttachs = true;
            }
            else
            {
                // The toast is posted to the main thread and lasts 2 seconds.
                Device.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast("当前内容没有附件信息", TimeSpan.FromSeconds(2)));
            }
        }));

        private DelegateCommand<object> _attachItemsCommand;

        /// <summary>
        /// 附件详情点击处理
        /// </summary>
        public DelegateCommand<object> AttachItemsCommand =>
        _attachItemsCommand ?? (_attachItemsCommand = new DelegateCommand<object>(async (x) =>
        {
            var item = x as SiteAttachModel;
            if (item == null)
                return;

            var filename = item.real_name;
            var extension = Path.GetExtension(filename);


            // The check ignores case: "Report.PDF" gives ".PDF", which matches, so the file opens
            // in the viewer page. That path returns before the try, so the attachment list stays
            // open.
            if (!string.IsNullOrEmpty(extension) && ".pdf" == extension.ToLowerInvariant())
            {
                var param = new NavigationParameters
                {
                    { "url", item.download_url },
                    { "name", item.real_name }
                };

                await NavigationService.NavigateAsync("PdfViewPage", param);
                return;
            }

            // Other files are downloaded under the dialog; the finally block hides it and closes
            // the list whether or not the download succeeded.
            var loading = Acr.UserDialogs.UserDialogs.Instance.Loading();

            try
            {
                await WebApiHelper.DownLoadFileAsync(item.real_name, item.download_url);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
                if (String.IsNullOrEmpty(msg))
                    msg = "文件下载失败";

                Acr.UserDialogs.UserDialogs.Instance.Toast(msg);
            }
            finally
            {
                loading.Hide();

                ShowAttachs = false;
            }


        }));

        private DelegateCommand<object> _feedbackCommand;

        /// <summary>
        /// 反馈意见
        /// </summary>
        public DelegateCommand<object> FeedbackCommand =>
            _feedbackCommand ?? (_feedbackCommand = new DelegateCommand<object>(async (x) =>
            {
                var parameter = new NavigationParameters();
                // ContentId is whatever the last navigation with a non-empty id set; it is null if
                // none did.
                parameter.Add("ContentId", ContentId);
                await NavigationService.NavigateAsync("FeedbackCreatePage", parameter);
            }));
    }
}
