/*
 * Lets the user choose an expropriation project and save that choice. Each navigation reads an
 * optional "FromHome" flag and loads the project list from GETExpropriationBase into Projects,
 * keeping the id and title of each entry. SaveCommand posts the selected project. On success it
 * stores the project id in Global and in the current account's local database row. It then either
 * goes back after sending a "HomeUpdate" message or resets navigation to the tab page, depending
 * on that flag.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class RegisterChooseViewModel : ViewModelBase
    {
        /// <summary>
        /// Read from the "FromHome" parameter; it decides where SaveCommand navigates after a
        /// successful save.
        /// </summary>
        private bool isFromHome;
        INavigationService navigationService;

        public RegisterChooseViewModel(INavigationService navigationService) : base(navigationService)
        {
            // Kept in its own field; SaveCommand uses it for GoBackAsync and the inherited
            // NavigationService for NavigateAsync.
            this.navigationService = navigationService;

            Title = "示例市阳光征收信息公开平台";

        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            parameters.TryGetValue("FromHome", out isFromHome);

            // Not awaited, so OnNavigatedTo returns at once and Projects fills in when the
            // response arrives.
            LoadProjects();
        }

        private ObservableCollection<ProjectInfoModel> _projects;
        /// <summary>
        /// 征收项目列表
        /// </summary>
        public ObservableCollection<ProjectInfoModel> Projects
        {
            get
            {
                // Created on first read, so bindings and LoadProjects never get null before a list
                // is assigned.
                if (_projects == null)
                    _projects = new ObservableCollection<ProjectInfoModel>();
                return _projects;
            }
            set
            {
                SetProperty(ref _projects, value);
            }
        }

        private ProjectInfoModel _projectSelected;
        /// <summary>
        /// 选中的征收项目
        /// </summary>
        public ProjectInfoModel ProjectSelected
        {
            get { return _projectSelected; }
            set
            {
                SetProperty(ref _projectSelected, value);
            }
        }

        async void LoadProjects()
        {
            var loading = UserDialogs.Instance.Loading();
            try
            {
                var result = await WebApiHelper.GETExpropriationBase();
                // The loading dialog is hidden on both the success and the error path, before
                // anything else runs.
                loading.Hide();
                foreach (var item in result)
                {
                    // Only id and title are copied from each server item into the local
                    // ProjectInfoModel.
                    Projects.Add(new ProjectInfoModel() { _id = item.id, title = item.title });
                }
            }
            catch (Exception ex)
            {
                loading.Hide();
                var msg = ex.Message;
                if (string.IsNullOrEmpty(msg))
                    msg = "项目获取失败";
                UserDialogs.Instance.Toast(msg);
            }

           
        }

        DelegateCommand<object> _saveCommand;
        /// <summary>
        /// 保存征迁项目选择
        /// </summary>
        public DelegateCommand<object> SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand<object>(async x =>
        {
            //1.验证

            if (_projectSelected == null)
            {
                // Nothing is sent until a project is selected.
                UserDialogs.Instance.Toast("请选择征收项目");
                return;
            }

            //2.网络保存
            var loading = UserDialogs.Instance.Loading();
            try
            {
                // Returns a bool; on false the dialog closes with no toast and no navigation.
                var result = await WebApiHelper.POSTExpropriationBase(_projectSelected._id,_projectSelected.title);
                loading.Hide();
                if (result)
                {
                    Global.SelectedProject = _projectSelected._id;
                    //保存征收项目本地ID至当前账户
                    if (Global.SelectedAccount != null)
                    {
                        // Local database errors are swallowed here, because the server save has
                        // already succeeded and the toast and navigation should still happen.
                        try
                        {
                            Global.SelectedAccount.projectId = _projectSelected._id;
                            Global.db.Update(Global.SelectedAccount);
                        }
                        catch(Exception ex)
                        { }
                    }
                    UserDialogs.Instance.Toast("保存成功");

                    if (isFromHome)
                    {
                        // Notifies "HomeUpdate" subscribers before popping back to the page that
                        // opened this one.
                        MessagingCenter.Send<object, int>(Global.ObjectSender, "HomeUpdate", -1);
                        await navigationService.GoBackAsync();
                    }
                    else
                    {
                        // The leading "/" makes an absolute URI, which replaces the navigation
                        // stack with the tab page; the third argument is Prism's modal-navigation
                        // flag.
                        await NavigationService.NavigateAsync("/NavigationPage/TabPage", null, true);
                    }
                }

            }
            catch(Exception ex)
            {
                loading.Hide();
                var msg = ex.Message;
                if (string.IsNullOrEmpty(msg))
                    msg = "保存失败，请重试";
                UserDialogs.Instance.Toast(msg);
            }
        }));

    }
}
