/*
 * Collects a text from the user and submits it in one of two ways. With no ContentId from
 * navigation it posts general site feedback through POSTFeedback; with one, it posts the text with
 * that content id through POSTContentBack. SubmitCommand rejects empty text and picks the path.
 * Each submit method shows a loading dialog, goes back on a true reply and toasts the error
 * message if the call throws.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using Prism.Commands;
using Prism.Navigation;
using System;

namespace QuaviTix.ViewModels
{
    public class FeedbackCreatePageViewModel : ViewModelBase
    {
        private INavigationService navigationService;
        public FeedbackCreatePageViewModel(INavigationService navigationService) : base(navigationService)
        {
            this.navigationService = navigationService;
            Title = "我要反馈";
        }

        private string contentId;
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A missing key leaves contentId null, which selects the general feedback path.
            parameters.TryGetValue<string>("ContentId", out contentId);
        }

        private string _content;
        public string Content { get => _content; set => SetProperty(ref _content, value); }


        private DelegateCommand<object> _submitCommand;
        public DelegateCommand<object> SubmitCommand =>
                      _submitCommand ?? (_submitCommand = new DelegateCommand<object>(async x =>
                      {
                          if (string.IsNullOrEmpty(_content))
                          {
                              UserDialogs.Instance.Toast("请输入内容");
                              return;
                          }
                          // An empty ContentId counts as none, so it also posts general feedback.
                          if (string.IsNullOrEmpty(contentId)){

                              SubmitFeedback();
                          }
                          else
                          {
                              SubmitContentBack();
                          }

                      }));


        async void SubmitFeedback()
        {
            var loading = UserDialogs.Instance.Loading();
            try
            {
                var isSuc = await WebApiHelper.POSTFeedback(_content);
                loading.Hide();
                // On a false reply the dialog is hidden, nothing is shown and the text stays,
                // since no exception was raised.
                if (isSuc)
                {
                    UserDialogs.Instance.Toast("提交成功");                    
                    await navigationService.GoBackAsync();
                }

            }
            catch (Exception e)
            {
                loading.Hide();
                var message = e.Message;
                if (string.IsNullOrEmpty(message)) message = "提交失败";
                UserDialogs.Instance.Toast(message);

            }
        }


        async void SubmitContentBack()
        {
            var loading = UserDialogs.Instance.Loading();
            try
            {
                // Both the content id and the text go to the API; the success handling matches
                // SubmitFeedback.
                var isSuc = await WebApiHelper.POSTContentBack(contentId,_content);
                loading.Hide();
                if (isSuc)
                {
                    UserDialogs.Instance.Toast("提交成功");

                    await navigationService.GoBackAsync();
                }

            }
            catch (Exception e)
            {
                loading.Hide();
                var message = e.Message;
                // An exception with an empty message falls back to a fixed failure text.
                if (string.IsNullOrEmpty(message)) message = "提交失败";
                UserDialogs.Instance.Toast(message);

            }
        }



    }
}
