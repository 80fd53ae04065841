/*
 * Runs the registration form. Each navigation fetches a captcha, whose response is kept in
 * captchaModel: its base64 ms field becomes the CodeSource image, and its rand_key is sent with
 * the registration. RegisterCommand checks the inputs with IsLegal, builds a RegisterModel and
 * posts it. On success it makes the returned account Global.SelectedAccount, inserts it into the
 * local database and moves to RegisterChoose. A failed check, a missing captcha or a failed post
 * each trigger a fresh captcha.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.IO;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class RegisterPageViewModel : ViewModelBase
    {
        INavigationService navigationService;
        /// <summary>
        /// Response from the most recent successful GETCaptcha. It stays null until one succeeds,
        /// and RegisterCommand refuses to submit while it is null.
        /// </summary>
        CaptchaModel captchaModel;

        private ImageSource _codeSource;

        private string _userName;
        private string _password;
        private string _passwordConfirm;
        private string _cellPhone;
        private string _code;
        private bool _agreed;
        private string _codeURL;
        public RegisterPageViewModel(INavigationService navigationService)
            :base(navigationService)
        {
            this.navigationService = navigationService;
            Title = "新人注册";
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            GetCaptcha();
        }
        /// <summary>
        /// 获取验证码
        /// </summary>
        public async void GetCaptcha()
        {
            // The dialog is hidden on both paths below, before any other UI work.
            var loading = UserDialogs.Instance.Loading();

            try
            {
                var result = await WebApiHelper.GETCaptcha();
                loading.Hide();
                if (result != null)
                {
                    captchaModel = result;
                    if(result.ms!=null)
                    {
                        // BaseHelper.Base64Decode turns the ms text into image bytes; when it
                        // gives null, the previous image is kept.
                        var image = BaseHelper.Base64Decode(result.ms);
                        if(image!=null)
                        {
                            // FromStream takes a factory, and each call wraps the same decoded
                            // bytes in a new MemoryStream, so the image can be loaded again.
                            _codeSource = ImageSource.FromStream(() => {
                                return new MemoryStream(image);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                loading.Hide();
                var msg = ex.Message;
                if (string.IsNullOrEmpty(msg))
                    msg = "验证码获取失败";
                UserDialogs.Instance.Toast(msg);
            }
            // _codeSource is written without notification, so this single raise after the
            // try/catch refreshes the image whether the fetch succeeded or failed.
            RaisePropertyChanged("CodeSource");
        }
        /// <summary>
        /// 验证码图片
        /// </summary>
        public ImageSource CodeSource
        {
            get { return _codeSource; }
            set { SetProperty(ref _codeSource, value); }
        }

        /// <summary>
        /// 用户昵称
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        /// <summary>
        /// 用户密码
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        /// <summary>
        /// 用户确认密码
        /// </summary>
        public string PasswordConfirm
        {
            get { return _passwordConfirm; }
            set { SetProperty(ref _passwordConfirm, value); }
        }
        /// <summary>
        /// 手机号
        /// </summary>
        public string CellPhone
        {
            get { return _cellPhone; }
            set { SetProperty(ref _cellPhone, value); }
        }
        /// <summary>
        /// 验证码值
        /// </summary>
        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }
        /// <summary>
        /// 是否同意使用协议及隐私政策
        /// </summary>
        public bool Agreed
        {
            get { return _agreed; }
            set { SetProperty(ref _agreed, value); }
        }
        /// <summary>
        /// 验证码连接
        /// </summary>
        public string CodeURL
        {
            get { return _codeURL; }
            set { SetProperty(ref _codeURL, value); }
        }

        DelegateCommand<object> _agreedmentDetailCommand;
        public DelegateCommand<object> AgreedmentDetailCommand => _agreedmentDetailCommand ?? (_agreedmentDetailCommand = new DelegateCommand<object>(x =>
        {
            // The command parameter is a string key set by the view; only "Agreement" and
            // "Personal" show a toast, and any other value is ignored.
            switch (x as string)
            {
                case "Agreement":
                    UserDialogs.Instance.Toast("查看用户协议");
                    break;
                case "Personal":
                    UserDialogs.Instance.Toast("查看隐私政策");
                    break;
                default:
                    break;
            }
        }));


        DelegateCommand<object> _agreedCommand;
        /// <summary>
        /// 是否同意使用协议及隐私政策
        /// </summary>
        public DelegateCommand<object> AgreedCommand => _agreedCommand ?? (_agreedCommand = new DelegateCommand<object>(x =>
        {
            // Toggles the backing field and raises Agreed by hand, which has the same effect for
            // bindings as setting Agreed to its opposite.
            _agreed = !_agreed;
            RaisePropertyChanged("Agreed");
        }));

        DelegateCommand<object> _registerCommand;
        /// <summary>
        /// 提交注册信息,注册
        /// </summary>
        public DelegateCommand<object> RegisterCommand => _registerCommand ?? (_registerCommand = new DelegateCommand<object>(async x =>
        {
            // IsLegal has already shown its own toast. A new captcha is fetched in this case, so
            // the user has to enter a fresh code.
            if (!IsLegal() || captchaModel == null)
            {
                GetCaptcha();
                return;
            }

            RegisterModel register = new RegisterModel()
            {
                nickname = _userName,
                phone = _cellPhone,
                code = _code,
                pwd = _password,
                randkey = captchaModel.rand_key
            };

            var loading = UserDialogs.Instance.Loading();
            try
            {
                var result = await WebApiHelper.POSTRegister(register);
                loading.Hide();
                if (result != null)
                {
                    // Only nickname, phone and pwd are copied from the server's response into the
                    // local account.
                    SiteAccount account = new SiteAccount() {
                        nickname = result.nickname,
                        phone = result.phone,
                        pwd = result.pwd
                    };
                    // RegisterChooseViewModel later writes the chosen projectId into this same
                    // Global.SelectedAccount object and updates its row.
                    Global.SelectedAccount = account;
                    Global.db.Insert(account);
                    // Relative URI with the modal flag set, opening the project chooser inside a
                    // new navigation page.
                    await NavigationService.NavigateAsync("NavigationPage/RegisterChoose", null, true);
                }
                
            }
            catch(Exception ex)
            {
                loading.Hide();
                // A failed post also replaces the captcha, so the old code can't be resubmitted as
                // typed.
                GetCaptcha();
                var msg = ex.Message;
                if (string.IsNullOrEmpty(msg))
                    msg = "注册失败,请重试";
                UserDialogs.Instance.Toast(msg);
            }
            
        }));

        /// <summary>
        /// 检测为满足基本的数据规范
        /// </summary>
        /// <returns></returns>
        bool IsLegal()
        {
            bool result = true;
            // Fails when any of nickname, phone, code, password or confirmation is null or empty.
            // The checks run in order (completeness, then agreement, then a password match), and
            // only the first failure is shown.
            if(!(!string.IsNullOrEmpty(_userName) && !string.IsNullOrEmpty(_cellPhone) && !string.IsNullOrEmpty(_code) && !string.IsNullOrEmpty(_password)) || string.IsNullOrEmpty(_passwordConfirm))
            {
                UserDialogs.Instance.Toast("请将信息输入完整");
                result = false;
            }
            else if(Agreed == false)
            {
                UserDialogs.Instance.Toast("需要先同意相关用户协议及隐私政策");
                result = false;
            }
            else if(!_password.Equals(_passwordConfirm))
            {
                UserDialogs.Instance.Toast("密码前后输入不一致");
                result = false;
            }

            return result;
        }

        DelegateCommand<object> _codeCommand;
        /// <summary>
        /// 刷新验证码
        /// </summary>
        public DelegateCommand<object> CodeCommand => _codeCommand ?? (_codeCommand = new DelegateCommand<object>(x =>
        {
            // Lets the user request a new captcha image on demand; the new rand_key replaces the
            // old one.
            GetCaptcha();
        }));
    }
}
