/*
 * Shows the signed-in account's profile and bind status and links to editing, phone change,
 * feedback, update check and logout. InitUser copies Global.SelectedAccount into a separate view
 * object, so the page shows a snapshot. Init refreshes that copy and, for an account not yet
 * activated, starts a five-minute timer. Each tick runs GetSignStatus on the main thread, which
 * writes the server's activated flag to the shared account and, when it changes, to the view,
 * status text and local database. Destroy disposes the timer.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using System;
using Prism.Navigation;
using Prism.Commands;
using QuaviTix.Models;
using QuaviTix.Views;
using Acr.UserDialogs;
using QuaviTix.Helper;
using RestSharp;
using Newtonsoft.Json.Linq;
using QuaviTix.Interface;
using System.Timers;

namespace QuaviTix.ViewModels
{
    public class ProfilePageViewModel : ViewModelBase
    {
        /// <summary>
        /// Poll for the review result. It is created but not started in the constructor, started by
        /// Init, stopped on activation and disposed in Destroy.
        /// </summary>
        private Timer timer;
        public ProfilePageViewModel(INavigationService navigationService) : base(navigationService)
        {
            try
            {
                // If the platform helper throws, the version name stays null.
                _versionName = DependencyService.Get<ICommonHelper>().GetVersionName();
            }
            catch (Exception)
            {

            }

            // The constructor only loads the user; Init must be called to also start polling.
            InitUser();

            // 300000 ms is five minutes, and AutoReset keeps it firing until it is stopped.
            timer = new Timer(300000);
            timer.Elapsed += (object sender, ElapsedEventArgs arg) =>
            {
                // Elapsed runs on a timer thread, so GetSignStatus and its UI updates are posted to
                // the main thread.
                Device.BeginInvokeOnMainThread(async () => await GetSignStatus());
            };
            timer.AutoReset = true;
        }

        public void Init()
        {
            InitUser();
            // No account, or an account that is already activated, never starts the poll.
            if (_user != null && !_user.activated)
            {
                timer.Start();
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        private void InitUser()
        {
            // With no selected account, _user keeps its previous value (null on first load) and
            // the status reads as unbound.
            if (Global.SelectedAccount != null)
            {
                // This is a copy, so later changes to Global.SelectedAccount appear here only
                // after InitUser or GetSignStatus runs.
                _user = new SiteAccountView
                {
                    nickname = Global.SelectedAccount.nickname,
                    name = Global.SelectedAccount.name,
                    avatar = Global.SelectedAccount.avatar,
                    photo_back = Global.SelectedAccount.photo_back,
                    photo_front = Global.SelectedAccount.photo_front,
                    phone = Global.SelectedAccount.phone,
                    id_no = Global.SelectedAccount.id_no,
                    rand_key = Global.SelectedAccount.rand_key,
                    activated = Global.SelectedAccount.activated,
                    pwd = Global.SelectedAccount.pwd,
                    isbase = Global.SelectedAccount.isbase,
                    UpdateTime = Global.SelectedAccount.UpdateTime
                };
            }

            ShowStatus();

            RaisePropertyChanged("User");
        }

        private void ShowStatus()
        {
            if (_user != null && _user.activated)
            {
                BindStatus = "已绑定";
            }
            else
            {
                BindStatus = "未绑定";
            }
        }
        private SiteAccountView _user;
        public SiteAccountView User
        {
            get { return _user; }
            set { SetProperty(ref _user, value); }
        }

        private string _versionName;
        public string VersionName
        {
            get { return _versionName; }
            set { SetProperty(ref _versionName, value); }
        }


        private string _bindStatus;
        public string BindStatus
        {
            get { return _bindStatus; }
            set { SetProperty(ref _bindStatus, value); }
        }


        private DelegateCommand _editCommand;
        public DelegateCommand EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = new DelegateCommand(async () =>
                        await NavigationService.NavigateAsync("ProfileEditPage")));
            }
        }

        private DelegateCommand _phoneCommand;
        public DelegateCommand PhoneCommand
        {
            get
            {
                return _phoneCommand ?? (_phoneCommand = new DelegateCommand(async () =>
                {
                    // The edit page receives its title, the current phone number as Content, and
                    // ContentEditPageViewModel.Type_Phone as Type.
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("Title", "修改手机号");
                    parameters.Add("Content", Global.SelectedAccount.phone);
                    parameters.Add("Type", ContentEditPageViewModel.Type_Phone);
                    await NavigationService.NavigateAsync("ContentEditPage", parameters);
                }));
            }
        }

        private DelegateCommand _bindCommand;
        public DelegateCommand BindCommand
        {
            get
            {
                return _bindCommand ?? (_bindCommand = new DelegateCommand(async () =>
                          await NavigationService.NavigateAsync("ProfileEditPage")));
            }
        }


        private DelegateCommand _feedBackCommand;
        public DelegateCommand FeedBackCommand
        {
            get
            {
                return _feedBackCommand ?? (_feedBackCommand = new DelegateCommand(async () =>
                    await NavigationService.NavigateAsync("FeedBackListPage")));
            }
        }

        private DelegateCommand _updateCommand;
        public DelegateCommand UpdateCommand
        {
            get
            {
                return _updateCommand ?? (_updateCommand = new DelegateCommand(async () =>
                 await CheckVersionAsync()));
            }
        }

        private DelegateCommand _exitCommand;
        public DelegateCommand ExitCommand
        {
            get
            {
                return _exitCommand ?? (_exitCommand = new DelegateCommand(async () =>
                {
                    try
                    {
                        // Logout removes the stored account from the local database and navigates
                        // to the absolute /LoginPage route, which replaces the navigation stack.
                        // Any failure is shown as a toast.
                        if (Global.SelectedAccount != null)
                            Global.db.Delete(Global.SelectedAccount);
                        await NavigationService.NavigateAsync("/LoginPage", useModalNavigation: true);
                    }
                    catch (Exception e)
                    {
                        UserDialogs.Instance.Toast(string.IsNullOrEmpty(e.Message) ? "退出登录失败" : e.Message);
                    }
                }));
            }
        }

        /// <summary>
        /// Does nothing on iOS. Otherwise it fetches the version document and compares its
        /// versionName with the installed one. A positive compareVersion result offers an update
        /// sheet whose destructive button calls Download; anything else shows an up-to-date sheet.
        /// Each callback and the catch hide the loading dialog.
        /// </summary>
        private async Task CheckVersionAsync()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                return;
            }

            IProgressDialog loading = UserDialogs.Instance.Loading();
            try
            {
                var request = new RestRequest(Method.GET);
                await WebApiHelper.Execute<JObject>(Global.Version_Update_Url,
                request,
                (JObject result) =>
                {
                    loading.Hide();

                    if (result != null)
                    {

                        string releaseDate = result.Value<string>("releaseDate");
                        string versionName = result.Value<string>("versionName");
                        string versionCode = result.Value<string>("versionCode");
                        // The download link is always the fixed Global.Version_Download_Url, not a
                        // value from the response.
                        downloadUrl = Global.Version_Download_Url;
                        int com = BaseHelper.compareVersion(versionName, _versionName);
                        if (com > 0)
                        {
                            ActionSheetConfig config = new ActionSheetConfig();
                            config.Title = "发现新版本";
                            string content = string.Format("发布日期：{0}\n发布版本：{1}", releaseDate, versionName);
                            config.SetMessage(content);
                            config.SetCancel("稍后再说", () =>
                            {

                            });
                            config.SetDestructive("立即更新", () =>
                            {
                                Download();
                            });
                            UserDialogs.Instance.ActionSheet(config);
                        }
                        else
                        {
                            ActionSheetConfig config = new ActionSheetConfig();
                            config.Title = "已是最新版本";
                            config.SetCancel("确定", () =>
                            {

                            });
                            UserDialogs.Instance.ActionSheet(config);
                        }
                    }
                },
                (string error) =>
                {
                    loading.Hide();
                    if (error == null) error = "信息获取失败";
                    UserDialogs.Instance.Toast(error);
                });
            }
            catch (Exception e)
            {
                loading.Hide();
                string msg = e.Message;
                // Only a null message gets the fallback text; an empty one is shown as it is.
                if (msg == null) msg = "检查更新出现意外错误";
                UserDialogs.Instance.Toast(msg);
            }
        }

        private string downloadUrl;
        private long oldStamp = 0;
        /// <summary>
        /// Hands downloadUrl to Device.OpenUri at most once per more than 3 seconds of Unix time.
        /// For example, a tap at second 100 opens it, taps at 101 to 103 are ignored, and a tap at
        /// 104 opens it again.
        /// </summary>
        public void Download()
        {
            var date = DateTimeOffset.UtcNow;
            long stamp = date.ToUnixTimeSeconds();
            var diff = stamp - oldStamp;
            if (diff > 3)
            {
                oldStamp = stamp;
                Device.OpenUri(new Uri(downloadUrl));
            }
        }

        /// <summary>
        /// The page is gone, so the poll stops with it.
        /// </summary>
        public override void Destroy()
        {
            timer.Dispose();
        }

        /// <summary>
        /// Does nothing without a selected account. The server's activated flag always goes to
        /// Global.SelectedAccount. The view, bind text and local database are updated only when a
        /// view copy exists and the flag differs from it. Becoming activated stops the timer.
        /// Errors are shown as a toast, and the timer keeps running.
        /// </summary>
        public async Task GetSignStatus()
        {
            if (Global.SelectedAccount == null)
            {
                return;
            }

            try
            {
                var result = await WebApiHelper.GETSignStatus();
                if (result != null)
                {
                    Global.SelectedAccount.activated = result.activated;
                    if (_user != null && result.activated != _user.activated)
                    {
                        _user.activated = result.activated;
                        ShowStatus();
                        if (result.activated)
                        {
                            timer.Stop();
                        }
                        Global.db.Update(Global.SelectedAccount);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                if (String.IsNullOrEmpty(msg)) msg = "审核状态检查失败";
                UserDialogs.Instance.Toast(msg);
            }
        }
    }
}
