/*
 * Runs a login form that is protected by a captcha image. Each navigation to the page and each
 * CodeCommand fetches a captcha, keeps its model for the rand_key and decodes its base64 image
 * into CodeSource. LoginCommand checks that user name, password and code are filled in, then posts
 * them together with that key. On success it stores the account globally and in the local
 * database, replaces the shared cookies with session, account id and nickname cookies, and
 * navigates according to isbase. A null result or an exception fetches a new captcha.
 */
using System;
using System.IO;
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using QuaviTix.Views;
using Prism.Commands;
using Prism.Navigation;
using RestSharp;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class LoginPageViewModel : ViewModelBase
    {
        public LoginPageViewModel(INavigationService navigationService) : base(navigationService)
        {
        }

        /// <summary>
        /// This holds the latest captcha; LoginCommand refuses to run while it is null and sends
        /// its rand_key with the credentials.
        /// </summary>
        CaptchaModel captchaModel = null;
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            GetCaptcha();
        }
        /// <summary>
        /// This is async void, so errors surface only as a toast. A null result or an image that
        /// fails to decode keeps the previous captcha model or image.
        /// </summary>
        public async void GetCaptcha()
        {
            try
            {
                var result = await WebApiHelper.GETCaptcha();
                if(result!=null)
                {
                    captchaModel = result;
                    if (result.ms != null)
                    {
                        byte[] image = BaseHelper.Base64Decode(result.ms);
                        if (image != null)
                        {
                            // The source is written to the field to skip the setter's
                            // notification. The single RaisePropertyChanged below covers both
                            // success and failure.
                            _codeSource = ImageSource.FromStream(() => new MemoryStream(image));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                if (string.IsNullOrEmpty(msg))
                    msg = "验证码获取失败";
                UserDialogs.Instance.Toast(msg);
            }
            // This runs after both success and failure, so the view re-reads CodeSource in either
            // case, even when it is unchanged.
            RaisePropertyChanged(nameof(CodeSource));
        }

        string _codeURL;
        public string CodeURL
        {
            get { return _codeURL; }
            set { SetProperty(ref _codeURL, value); }
        }

        ImageSource _codeSource;
        public ImageSource CodeSource
        {
            get { return _codeSource; }
            set { SetProperty(ref _codeSource, value); }
        }

        string _userName;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        string _pwd;
        public string Pwd
        {
            get { return _pwd; }
            set { SetProperty(ref _pwd, value); }
        }

        string _codeStr;
        public string CodeStr
        {
            get { return _codeStr; }
            set { SetProperty(ref _codeStr, value); }
        }

        DelegateCommand<object> _registerCommand;
        public DelegateCommand<object> RegisterCommand => _registerCommand ?? (_registerCommand = new DelegateCommand<object>(async x => 
        {
            await NavigationService.NavigateAsync("RegisterPage");
        }));

        DelegateCommand<object> _loginCommand;
        public DelegateCommand<object> LoginCommand => _loginCommand ?? (_loginCommand = new DelegateCommand<object>(async x => 
        {
            // An incomplete form or a missing captcha shows a toast and also requests a new
            // captcha.
            if (!IsLegal() || captchaModel == null)
            {
                UserDialogs.Instance.Toast("请将信息输入完整");
                GetCaptcha();
                return;
            }
            // The loading dialog is hidden in finally, so it closes on every path, including
            // failures.
            var loading = UserDialogs.Instance.Loading();       
            try
            {
                var result = await WebApiHelper.POSTLogin(_userName, _pwd, _codeStr, captchaModel.rand_key);
                if (result != null)
                {
                    // The account becomes the selected account that other pages check, for example
                    // the activation check in ListNomalPageViewModel.
                    Global.SelectedAccount = result;
                    Global.SelectedProject = result.projectId;
                    Global.db.InsertOrReplace(result);
                    RestResponseCookie sessionCookie = new RestResponseCookie
                    {
                        Name = "session_key",
                        Value = result.sessionkey
                    };
                    RestResponseCookie accountCookie = new RestResponseCookie
                    {
                        Name = "AccountId",
                        Value = result.accountid
                    };
                    RestResponseCookie nicknameCookie = new RestResponseCookie
                    {
                        Name = "nickname",
                        Value = result.nickname,
                    };
                    // The list is cleared first so that cookies from an earlier login do not
                    // remain next to the new ones.
                    Global.Cookies.Clear();
                    Global.Cookies.Add(sessionCookie);
                    Global.Cookies.Add(accountCookie);
                    Global.Cookies.Add(nicknameCookie);
                    // An isbase account goes to an absolute route that rebuilds the stack with the
                    // tab page; any other account is pushed to the RegisterChoose page.
                    if (result.isbase)
                        await NavigationService.NavigateAsync("/NavigationPage/TabPage", null, true);
                    else
                        await NavigationService.NavigateAsync(nameof(RegisterChoose));
                }
                else
                {
                    // A null result shows no message; only the captcha is replaced.
                    GetCaptcha();
                }
            }
            catch (Exception ex)
            {
                GetCaptcha();
                string msg = ex.Message;
                if (string.IsNullOrEmpty(msg))
                    msg = "登录失败，请重试";
                UserDialogs.Instance.Toast(msg);
            }
            finally
            {
                loading.Hide();
            }
        }));

        /// <summary>
        /// The form is valid only when all three fields are non-empty; whitespace-only values still
        /// pass.
        /// </summary>
        private bool IsLegal()
        {
            bool isLegal = true;
            if (String.IsNullOrEmpty(_userName) || String.IsNullOrEmpty(_pwd) ||  String.IsNullOrEmpty(_codeStr))
            {
                isLegal = false;
            }
            return isLegal;
        }

        DelegateCommand<object> _codeCommand;
        /// <summary>
        /// Requests a new captcha whenever the bound control invokes it, with no other state
        /// changed.
        /// </summary>
        public DelegateCommand<object> CodeCommand => _codeCommand ?? (_codeCommand = new DelegateCommand<object>(x => 
        {
            GetCaptcha();
        }));
    }
}
