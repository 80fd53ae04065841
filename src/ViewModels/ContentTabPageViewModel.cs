/*
 * Drives a content tab. Each navigation that carries a "title" loads the advert banners into
 * HeadBanners and sets the page title. When "check" is true, it also tests whether the selected
 * account is activated. An account that is not activated gets an action sheet. If the account
 * already has an ID number and both ID photos, the sheet says its identity is under review;
 * otherwise it offers to bind one, which leads through GoBind to ProfileEditPage. ItemTapped opens
 * a tapped ContentModel in NormalDetailPage.
 */
using System;
using QuaviTix.Models;
using QuaviTix.Helper;
using MvvmHelpers;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Syncfusion.ListView.XForms;
using Prism.Navigation;
using Acr.UserDialogs;

namespace QuaviTix.ViewModels
{
    public class ContentTabPageViewModel : ViewModelBase
    {
        public ContentTabPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            HeadBanners = new ObservableRangeCollection<AdvertResource>();

     
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Navigations without a "title" key leave banners, title and prompt untouched.
            if (parameters.ContainsKey("title")) {
                LoadBanner();
                var title = parameters.GetValue<string>("title");
                var check = parameters.GetValue<bool>("check");
                Title = title;
                if (check)
                {
                    // No selected account counts as not activated, and the null test below then
                    // offers the binding.
                    if (Global.SelectedAccount?.activated != true)
                    {
                        var cfg = new ActionSheetConfig();
                        string msg = null;

                        // All three identity fields must be filled for the under-review notice;
                        // one missing field is enough to offer the binding instead.
                        if (Global.SelectedAccount != null &&
                           !string.IsNullOrEmpty(Global.SelectedAccount.id_no) &&
                           !string.IsNullOrEmpty(Global.SelectedAccount.photo_back) &&
                           !string.IsNullOrEmpty(Global.SelectedAccount.photo_front))
                        {

                            msg = "您的身份信息正在审核，请稍后...";
                            cfg.Title = msg;
                            cfg.Message = msg;
                            cfg.SetMessage(msg);
                            // This sheet has only a destructive button with no action, so tapping
                            // it just dismisses the sheet.
                            cfg.SetDestructive("知道了");
                            UserDialogs.Instance.ActionSheet(cfg);
                        }
                        else
                        {
                            msg = "必需是基地中的征收户才能使用该功能！\n需要去绑定身份证吗？";
                            cfg.Title = msg;
                            cfg.Message = msg;
                            cfg.SetMessage(msg);
                            // Cancel dismisses with no action; only the destructive button runs
                            // GoBind.
                            cfg.SetCancel("不绑定",null , null);
                            cfg.SetDestructive("去绑定", GoBind);
                            UserDialogs.Instance.ActionSheet(cfg);
                        }
                  
                    }
                }
            }
        }

        private async void LoadBanner()
        {
            try
            {
                var result = await WebApiHelper.GETAdvertResource();
                // Each banner from the reply is added to the bound collection; a failed call
                // leaves the collection as it was and toasts the error.
                foreach (var item in result)
                    HeadBanners.Add(item);
            }
            catch (Exception e)
            {
                var message = e.Message;
                if (message == null) message = "操作失败";
                UserDialogs.Instance.Toast(message);
            }
        }


        public async void GoBind()
        {
            await NavigationService.NavigateAsync("ProfileEditPage");
        }
        public async void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.ItemData as ContentModel;


            NavigationParameters parameters = new NavigationParameters();
            // The detail page receives this tab's title, not the item's, together with the item's
            // _id.
            parameters.Add("Title", Title);
            parameters.Add("ContentId", item._id);


            await NavigationService.NavigateAsync("NormalDetailPage", parameters);
        }


        public ObservableRangeCollection<AdvertResource> HeadBanners { get; set; }
       
    }
}
