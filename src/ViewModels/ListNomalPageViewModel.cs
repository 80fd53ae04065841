/*
 * Shows a paged list of content items for one channel, with a banner strip above it. A navigation
 * that carries a Title starts loading banners and reads Title, ChannelId and Check. When Check is
 * set, the list loads only for an activated selected account; otherwise an action sheet either
 * reports a pending review or offers to bind an ID card. LoadData fetches page Page of the
 * channel, replacing Items on page 1 and appending otherwise, while IsRefreshing marks a load in
 * progress. Refresh restarts from page 1, the item-appearing command asks for the next page when
 * the last item of a full page appears, and tapping an item opens its detail page.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using FFImageLoading.Transformations;
using QuaviTix.Helper;
using QuaviTix.Models;
using QuaviTix.Views;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class ListNomalPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Title, ChannelId and Check are copied from the navigation parameters; Check stays set
        /// afterwards, so the refresh and paging commands keep applying the activation rule.
        /// </summary>
        private string TitleTemp;
        private string ChannelId;
        private bool Check = false;
        private INavigationService navigationService;
        /// <summary>
        /// This is the 1-based page number sent to GETContentList; LoadData clears Items only when
        /// it is 1.
        /// </summary>
        public int Page { get; set; } = 1;
        public ListNomalPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            this.navigationService = navigationService;
            Items = new ObservableRangeCollection<ContentModel>();
            HeadBanners = new ObservableRangeCollection<AdvertResource>();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // A navigation without Title, such as returning to this page, loads nothing and leaves
            // Items and HeadBanners as they are.
            if (parameters.ContainsKey("Title"))
            {
                // Banner loading is not awaited and runs alongside the parameter handling below.
                LoadBanner();
                parameters.TryGetValue("Title", out TitleTemp);
                parameters.TryGetValue("ChannelId", out ChannelId);
                parameters.TryGetValue("Check", out Check);
                if (Check)
                {
                    // No selected account counts as not activated and reaches the null check in
                    // the else branch.
                    if (Global.SelectedAccount?.activated == true)
                    {
                        // Without a ChannelId nothing loads and Title keeps its previous value.
                        if (!string.IsNullOrEmpty(ChannelId))
                        {
                            if (!string.IsNullOrEmpty(TitleTemp))
                                Title = TitleTemp;
                            LoadData();
                        }
                    }
                    else
                    {
                        var actionSheet = new ActionSheetConfig();
                        string title = null;
                        // An account with an ID number and both photos that is still not activated
                        // gets the review notice; any other case, including no account, gets the
                        // prompt to bind.
                        if(Global.SelectedAccount!=null&& !string.IsNullOrEmpty(Global.SelectedAccount.id_no) && !string.IsNullOrEmpty(Global.SelectedAccount.photo_back) && !string.IsNullOrEmpty(Global.SelectedAccount.photo_front))
                        {
                            title = "您的身份信息正在审核，请稍后...";
                            actionSheet.Title = title;
                            actionSheet.Message = title;
                            actionSheet.SetMessage(title);
                            actionSheet.SetDestructive("知道了", null, null);
                            UserDialogs.Instance.ActionSheet(actionSheet);
                        }
                        else
                        {
                            title = "必需是基地中的征收户才能使用该功能！\n需要去绑定身份证吗？";
                            actionSheet.Title = title;
                            actionSheet.Message = title;
                            actionSheet.SetMessage(title);
                            actionSheet.SetCancel("不绑定", null, null);
                            // Choosing the destructive button runs GoBind, which opens the profile
                            // edit page.
                            actionSheet.SetDestructive("去绑定", GoBind, null);
                            UserDialogs.Instance.ActionSheet(actionSheet);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(ChannelId))
                    {
                        if (!string.IsNullOrEmpty(TitleTemp))
                            Title = TitleTemp;
                        LoadData();
                    }
                }
            }
        }

        public async void GoBind()
        {
            await NavigationService.NavigateAsync("ProfileEditPage", null, false);
        }

        bool _isRefreshing = false;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }
        /// <summary>
        /// This is async void, so callers continue immediately; they use IsRefreshing, which stays
        /// true until the request ends, to avoid starting overlapping loads. A null result leaves
        /// Items untouched.
        /// </summary>
        private async void LoadData()   
        {
            IsRefreshing = true;
            try {
                var result = await WebApiHelper.GETContentList(ChannelId, Page);
                if (result != null)
                {
                    if (Page == 1)
                    {
                        Items.Clear();
                    }
                    var temp = result.Contents;
                    if (temp != null)
                    {
                        Items.AddRange(temp);
                    }
                    // Items is re-announced as a whole in addition to the collection's own change
                    // events.
                    RaisePropertyChanged(nameof(Items));
                }
            }
            catch (Exception e)
            {
                // Only a null message falls back to the default text; an empty message is shown as
                // it is.
                UserDialogs.Instance.Toast(e.Message ?? "操作失败");
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        private async void LoadBanner()   
        {
            try
            {
                var result = await WebApiHelper.GETAdvertResource();
                // A null result throws here and ends in the toast below; HeadBanners is not
                // cleared first, so each call appends to what is already there.
                foreach (var item in result)
                    HeadBanners.Add(item);
            }
            catch (Exception e)
            {
                UserDialogs.Instance.Toast(e.Message ?? "操作失败");
            }
        }

        public ObservableRangeCollection<ContentModel> Items { get; set; }
        public ObservableRangeCollection<AdvertResource> HeadBanners { get; set; }

        int _selectedPosition;
        public int SelectedPosition
        {
            get => _selectedPosition;
            set => SetProperty(ref _selectedPosition, value);
        }

        DelegateCommand<object> _itemsCommand;
        public DelegateCommand<object> ItemsCommand => _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async x => 
        {
            var item = x as ContentModel;
            if (item == null)
                return;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("Title", Title);
            parameters.Add("ContentId", item._id);
            await NavigationService.NavigateAsync("NormalDetailPage", parameters);
        }));

        DelegateCommand<object> _doRefreshCommand;
        public DelegateCommand<object> DoRefreshCommand => _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>(x => 
        {
            // When access is blocked, the refresh indicator is switched off so it does not keep
            // spinning, and nothing is requested.
            if(Check && Global.SelectedAccount?.activated != true)
            {
                IsRefreshing = false;
                return;
            }
            // A load starts only if IsRefreshing is already true, which the bound refresh control
            // is expected to have set; it then reloads from page 1.
            if (IsRefreshing)
            {
                Page = 1;
                LoadData();
            }
        }));

        DelegateCommand<object> _itemAppearingCommand;
        public DelegateCommand<object> ItemAppearingCommand => _itemAppearingCommand ?? (_itemAppearingCommand = new DelegateCommand<object>(x => 
        {
            if(Check && Global.SelectedAccount?.activated != true)
                return;
            if (!IsRefreshing)
            {
                var model = x as ContentModel;
                // A count that is not a multiple of 20 means the last page came back short, so
                // paging stops. Example: with 40 items and the 40th appearing, Page becomes
                // 40/20+1 = 3; with 35 items nothing more is requested.
                if (Items != null && Items.Count > 0 && Items.Count%20==0)
                {
                    var item = Items.ElementAt(Items.Count - 1);
                    // Only the appearance of the current last item triggers the next page; earlier
                    // items scrolling into view do nothing.
                    if (item.Equals(model))
                    {
                        Page = (Items.Count/20) + 1;
                        LoadData();
                    }
                }
            }
        }));
    }
}
