/*
 * Shows one comment: navigation supplies a CommentId, LoadData fetches the comment detail from the
 * web API behind a loading dialog and publishes it through Comment, and ContentCommand then opens
 * the commented content in NormalDetailPage. Failures appear only as a toast.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using Prism.Commands;
using Prism.Navigation;
using System;

namespace QuaviTix.ViewModels
{
     public class ContentCommentDetailViewModel : ViewModelBase
    {
        private string commentId;
        private DelegateCommand<object> _contentCommand;

        public ContentCommentDetailViewModel(INavigationService navigationService) : base(navigationService)
        {
            Title = "我的评论";
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A missing key leaves commentId null, so the page stays empty and the API is not
            // called.
            parameters.TryGetValue<string>("CommentId", out commentId);
            if (!string.IsNullOrEmpty(commentId))
            {
                LoadData();
            }
        }

        private ContentCommentModel _comment;
        public ContentCommentModel Comment { get => _comment; set => SetProperty(ref _comment, value); }


        private async void LoadData()
        {
            var loading = UserDialogs.Instance.Loading();
            try
            {
                var temp = await WebApiHelper.GETContentBackDetail(commentId);
                loading.Hide();
                if (temp != null)
                {
                    // Writing the field and raising the change by hand has the same visible effect
                    // as the setter; a null reply keeps whatever Comment held before.
                    _comment = temp;
                    RaisePropertyChanged("Comment");
                }
            }
            catch (Exception e)
            {
                // The dialog is hidden on both paths, so a failed request never leaves it on
                // screen.
                loading.Hide();
                var message = e.Message;
                if (string.IsNullOrEmpty(message)) message = "数据加载失败，请返回重试";
                UserDialogs.Instance.Toast(message);
            }
        }

        public DelegateCommand<object> ContentCommand => _contentCommand ??
                   (_contentCommand = new DelegateCommand<object>(async x =>
                   {
                       // Taps before the comment and its content have loaded do nothing.
                       if (Comment == null || Comment.content == null) return;
                       NavigationParameters parameters = new NavigationParameters();
                       parameters.Add("Title", Comment.content.title);
                       parameters.Add("ContentId", Comment.content.id);
                       await NavigationService.NavigateAsync("NormalDetailPage", parameters);

                   }));
    }
}
