/*
 * Shows one public-opinion collection item and takes feedback on it. On navigation the "Id"
 * parameter drives LoadData, whose result fills Coll and the web view, while a captcha is fetched
 * at the same time; CodeCommand fetches a fresh captcha on demand. SubmitCommand sends the name,
 * phone, content and captcha answer with the rand_key of the last fetched captcha, so a submission
 * needs GetCaptcha to have succeeded first. CollBackCommand opens the feedback list for the same
 * id.
 */
using System;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using QuaviTix.Models;
using QuaviTix.Helper;
using Xamarin.Forms;
using System.IO;
using Xam.Plugin.WebView.Abstractions;

namespace QuaviTix.ViewModels
{
    public class SolicitationDetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Id of the loaded item, reused by submission and CollBackCommand; idTemp only receives
        /// the navigation parameter, so an empty value leaves id unchanged.
        /// </summary>
        private string id;
        private string idTemp;
        /// <summary>
        /// Assigned from outside; LoadData writes its Source when the detail arrives, so it needs
        /// to be set by then.
        /// </summary>
        public FormsWebView webview;
        private INavigationService navigationService;
        private InteractionCollModel _coll;
        public SolicitationDetailPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            this.navigationService = navigationService;
            Title = "民意征集";
            // Prefills name and phone from the selected account, writing the fields directly and
            // raising the changes by hand.
            if (Global.SelectedAccount!=null)
            {
                _nameEntry = Global.SelectedAccount.name;
                _phoneEntry = Global.SelectedAccount.phone;
                RaisePropertyChanged("NameEntry");
                RaisePropertyChanged("PhoneEntry");
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            parameters.TryGetValue<string>("Id", out idTemp);
            if (!string.IsNullOrEmpty(idTemp))
            {
                id = idTemp;
                LoadData();
            }
            // Runs on every arrival, even when no id came, so a new captcha is fetched each time
            // the page is shown.
            GetCaptcha();
        }

        private async void LoadData()
        {
            // Blocking loading dialog; it is hidden on both the success and the failure path.
            IProgressDialog loading = UserDialogs.Instance.Loading(null, null, null, true);
            try {
                var result = await WebApiHelper.GETInteractionCollDetail(id);
                loading.Hide();
                if (result != null)
                {
                    Coll = result;
                    // BaseHelper turns the HTML body into a web view source.
                    webview.Source = BaseHelper.GetWebViewData(Coll.body);
                }
            }
            catch (Exception ex)
            {
                loading.Hide();
                string msg = ex.Message;
                if(string.IsNullOrEmpty(msg))msg="信息获取失败, 请返回重试";
                UserDialogs.Instance.Toast(msg);
            }
        }

        public InteractionCollModel Coll
        {
            get { return _coll; }
            set { SetProperty(ref _coll, value); }
        }


        private string _codeURL;
        public string CodeURL
        {
            get { return _codeURL; }
            set { SetProperty<string>(ref _codeURL, value); }
        }
        private string _nameEntry;
        public string NameEntry
        {
            get { return _nameEntry; }
            set { SetProperty<string>(ref _nameEntry, value); }
        }
        private string _phoneEntry;
        public string PhoneEntry
        {
            get { return _phoneEntry; }
            set { SetProperty<string>(ref _phoneEntry, value); }
        }
        private string _contentEntry;
        public string ContentEntry
        {
            get { return _contentEntry; }
            set { SetProperty<string>(ref _contentEntry, value); }
        }
        private string _codeEntry;
        public string CodeEntry
        {
            get { return _codeEntry; }
            set { SetProperty<string>(ref _codeEntry, value); }
        }
        private DelegateCommand<object> _codeCommand;
        public DelegateCommand<object> CodeCommand => _codeCommand ?? (_codeCommand = new DelegateCommand<object>(x =>
        {
            GetCaptcha();
        }));

        /// <summary>
        /// Captcha from the last successful fetch; its rand_key is sent with the typed code on
        /// submit.
        /// </summary>
        private CaptchaModel captchaModel;
        private ImageSource _codeSource;
        public async void GetCaptcha()
        {
            IProgressDialog loading = UserDialogs.Instance.Loading(null, null, null, true);
            try
            {
                var result = await WebApiHelper.GETCaptcha();
                loading.Hide();
                if (result != null)
                {
                    captchaModel = result;
                    // ms holds the image as Base64; an absent or undecodable image keeps the
                    // previous picture.
                    if (result.ms != null)
                    {
                        byte[] image = BaseHelper.Base64Decode(result.ms);
                        if (image != null)
                        {
                            // The lambda gives a new MemoryStream each time the image source reads
                            // it, so a second read shows the whole image again.
                            _codeSource = ImageSource.FromStream(() => new MemoryStream(image));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loading.Hide();
                string msg = ex.Message;
                if (string.IsNullOrEmpty(msg)) msg = "验证码获取失败";
                UserDialogs.Instance.Toast(msg);
            }
            // Raised after both paths because _codeSource is written directly rather than through
            // the CodeSource setter.
            RaisePropertyChanged("CodeSource");
        }

        public ImageSource CodeSource
        {
            get { return _codeSource; }
            set { SetProperty<ImageSource>(ref _codeSource, value); }
        }

        private DelegateCommand<object> _submitCommand;
        public DelegateCommand<object> SubmitCommand => _submitCommand ?? (_submitCommand = new DelegateCommand<object>(async x =>
        {
            // Content, the captcha answer and a fetched captcha are required; name and phone may
            // be empty.
            if (!IsLegal() || captchaModel==null)
            {
                UserDialogs.Instance.Toast("请将内容及验证码输入完整");
                return;
            }
            InteractionCollFeedbackModel feedback = new InteractionCollFeedbackModel() { name = _nameEntry, phone = _phoneEntry, body = _contentEntry, code = _codeEntry, randKey = captchaModel.rand_key };
            IProgressDialog loading = UserDialogs.Instance.Loading(null, null, null, true);
            try
            {
                var result = await WebApiHelper.POSTCollFeedBack(id, feedback);
                loading.Hide();
                // On success only content and code are cleared, so name and phone stay for another
                // submission.
                if (result)
                {
                    UserDialogs.Instance.Toast("提交成功");
                    ResetEntry();
                }
            }
            catch (Exception ex)
            {
                loading.Hide();
                // A failed submission fetches a new captcha before showing the error, so the next
                // attempt uses a new image and rand_key.
                GetCaptcha();
                string msg = ex.Message;
                if (string.IsNullOrEmpty(msg))
                {
                    msg = "提交失败,请重试";
                }
                UserDialogs.Instance.Toast(msg);
            }
        }));
        /// <summary>
        /// True only when both the content and the captcha answer are non-empty.
        /// </summary>
        private bool IsLegal()
        {
            bool isLegal = true;
            if (string.IsNullOrEmpty(_contentEntry) || string.IsNullOrEmpty(_codeEntry))
            {
                isLegal = false;
            }
            return isLegal;
        }

        private void ResetEntry()
        {
            // The fields are cleared directly, so the change notifications below are what empty
            // the bound entries.
            _contentEntry = null; _codeEntry = null;
            RaisePropertyChanged("ContentEntry");
            RaisePropertyChanged("CodeEntry");
        }

        private DelegateCommand<object> _collBackCommand;
        public DelegateCommand<object> CollBackCommand => _collBackCommand ?? (_collBackCommand = new DelegateCommand<object>(async x =>
        {
            // Without a loaded id nothing happens; otherwise the feedback list opens with the id
            // passed as "CollId".
            if (string.IsNullOrEmpty(id)) return;
            var parameters = new NavigationParameters();
            parameters.Add("CollId", id);
            await NavigationService.NavigateAsync("CollBackListPage", parameters);
        }));
    }
}
