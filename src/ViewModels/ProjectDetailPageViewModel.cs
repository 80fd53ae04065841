/*
 * Shows one project's overview, loaded by the ProjectId navigation parameter. OnNavigatedTo goes
 * back at once when the id is missing or empty. Otherwise LoadData fetches the project and fills
 * its leader, branch and type names from the lookup tables returned with it.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using QuaviTix.Models;
using QuaviTix.Helper;
using Acr.UserDialogs;

namespace QuaviTix.ViewModels
{
    public class ProjectDetailPageViewModel : ViewModelBase
    {
        private string projectId;
        private INavigationService navigationService;

        public ProjectDetailPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            this.navigationService = navigationService;
            Title = "项目概况";
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            parameters.TryGetValue<string>("ProjectId", out projectId);
            if (String.IsNullOrEmpty(projectId))
            {
                // GoBackAsync is not awaited, so OnNavigatedTo returns before the back navigation
                // finishes.
                navigationService.GoBackAsync();
            }
            else
            {
                LoadData();
            }
        }

        private ProjectInfoModel _project;
        public ProjectInfoModel Project
        {
            get { return _project; }
            set { SetProperty(ref _project, value); }
        }

        /// <summary>
        /// Each name is filled only when its table exists and holds the project's id; otherwise
        /// that name is left as returned. A null result shows nothing and no message. The loading
        /// dialog is hidden before the result is used, and also on error.
        /// </summary>
        private async void LoadData()
        {
            IProgressDialog loading = UserDialogs.Instance.Loading();
            try
            {
                var result = await WebApiHelper.GETProjectInfoDetail(projectId);
                loading.Hide();

                if (result != null)
                {
                    var projectT = result.ProjectInfo;
                    if (result.LeaderDicts != null && result.LeaderDicts.ContainsKey(projectT.leader_id))
                    {
                        projectT.LeaderNameStr = result.LeaderDicts[projectT.leader_id];
                    }
                    if (result.BranchDicts != null && result.BranchDicts.ContainsKey(projectT.branch_id))
                    {
                        projectT.BranchNameStr = result.BranchDicts[projectT.branch_id];
                    }
                    if (result.Dicts != null && result.Dicts.ContainsKey(projectT.type_id))
                    {
                        projectT.TypeNameStr = result.Dicts[projectT.type_id];
                    }

                    Project = projectT;
                    RaisePropertyChanged("Project");
                }
            }
            catch (Exception ex)
            {
                loading.Hide();
                string msg = ex.Message;
                if (String.IsNullOrEmpty(msg)) msg = "数据获取失败，请返回重试";
                UserDialogs.Instance.Toast(msg);
            }
        }
    }
}
