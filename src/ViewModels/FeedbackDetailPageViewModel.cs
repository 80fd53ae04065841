/*
 * Shows one feedback entry: navigation supplies its Id, LoadData fetches the detail from the web
 * API behind a loading dialog, and the reply is published through FeedBack. Errors appear as a
 * toast.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using Prism.Commands;
using Prism.Navigation;
using System;

namespace QuaviTix.ViewModels
{
    public class FeedbackDetailPageViewModel : ViewModelBase
    {

        string feedbackId;
        /// <summary>
        /// Receives the navigation Id first, so a navigation without one cannot wipe the id already
        /// loaded.
        /// </summary>
        string feedbackIdTemp;

        INavigationService navigationService;
        public FeedbackDetailPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            this.navigationService = navigationService;
            Title = "我的反馈";
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            parameters.TryGetValue<string>("Id", out feedbackIdTemp);
            if (!string.IsNullOrEmpty(feedbackIdTemp))
            {
                // Only a non-empty Id replaces feedbackId and triggers a reload.
                feedbackId = feedbackIdTemp;
                LoadData();
            }
        }

       

        private ResultFeedbackModel _feedBack;
        public ResultFeedbackModel FeedBack { get => _feedBack; set => SetProperty(ref _feedBack, value); }


        private async void LoadData()
        {
            var loading = UserDialogs.Instance.Loading();
            try
            {
                var temp = await WebApiHelper.GETFeedBackDetail(feedbackId);
                loading.Hide();
                // A null reply keeps the previous FeedBack; raising the change by hand matches
                // what the setter would do.
                if (temp != null)
                {
                    _feedBack = temp;
                    RaisePropertyChanged("FeedBack");
                }



            }
            catch (Exception e)
            {
                loading.Hide();
                var message = e.Message;
                if (string.IsNullOrEmpty(message)) message = "数据加载失败，请返回重试";
                UserDialogs.Instance.Toast(message);
            }
        }




    }
}
