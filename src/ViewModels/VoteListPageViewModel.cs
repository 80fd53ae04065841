/*
 * Drives the online survey list. On the first navigation it loads the banner adverts and, for an
 * activated account only, the first page of votes. Any other account gets an action sheet that
 * either reports a pending identity review or offers to bind an ID. Pull-to-refresh restarts at
 * page 1, and reaching the last item of a full page requests the next one. Both go through
 * LoadData, which shares the Page and IsRefreshing state with them. Tapping an item opens its
 * external link in WebViewPage, with the account id, a timestamp and an MD5 auth value appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using QuaviTix.Helper;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;

using QuaviTix.Models;
using Xamarin.Forms;
using QuaviTix.Views;

namespace QuaviTix.ViewModels
{
    public class VoteListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Set on the first OnNavigatedTo, so banners and data load once per view model, even when
        /// the page is navigated to again.
        /// </summary>
        bool isInitial = false;
        private int _selectedPosition;
        /// <summary>
        /// The one-based page number that LoadData requests. The refresh and item-appearing
        /// commands set it before each call.
        /// </summary>
        public int Page { get; set; } = 1;
        private DelegateCommand<object> _itemsCommand;
        public VoteListPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Title = "在线调查";
            Items = new ObservableRangeCollection<InteractionVoteModel>();
            HeadBanners = new ObservableRangeCollection<AdvertResource>();
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (isInitial) return;
            isInitial = true;
            LoadBanner();

            // Only activated accounts load the list. The null-conditional comparison treats a
            // missing account as not activated.
            if (Global.SelectedAccount?.activated == true)
            {
                LoadData();
            }else{
                var config = new ActionSheetConfig();
                string info = null;
                // An account that has filled in an ID number and both ID photos is treated as
                // awaiting review and is only told to wait; any other account is offered the bind
                // flow.
                if (Global.SelectedAccount!=null 
                  && !string.IsNullOrEmpty(Global.SelectedAccount.id_no)
                  && !string.IsNullOrEmpty(Global.SelectedAccount.photo_back)
                  && !string.IsNullOrEmpty(Global.SelectedAccount.photo_front)
                 )
                {
                    info = "您的身份信息正在审核，请稍后...";
                    config.Title = info;
                    config.Message = info;
                    config.SetMessage(info);
                    config.SetDestructive("知道了");
                    UserDialogs.Instance.ActionSheet(config);

                }else{
                    info = "必需是基地中的征收户才能使用该功能！\n需要去绑定身份证吗？";
                    config.Title = info;
                    config.Message = info;
                    config.SetMessage(info);
                    config.SetCancel("不绑定");
                    // The "去绑定" button runs GoBind, which opens ProfileEditPage; "不绑定" just closes
                    // the sheet.
                    config.SetDestructive("去绑定",GoBind);
                    UserDialogs.Instance.ActionSheet(config);
                }
                
            }
           
        }

        public async void GoBind()
        {
            await NavigationService.NavigateAsync("ProfileEditPage", null, false);
        }

        bool _isRefreshing = false;
        /// <summary>
        /// Bound to the list's refresh state. It also serves as the busy flag that both paging
        /// commands read before calling LoadData.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        /// <summary>
        /// Fetches page Page and, when Page is 1, clears Items before appending, so a refresh
        /// replaces the list while later pages extend it. A null result leaves Items unchanged, and
        /// any exception is shown as a toast. IsRefreshing is cleared in finally, so the busy flag
        /// never stays set after a failure.
        /// </summary>
        async void LoadData()
        {
            // Checked again here because LoadData is reached from both commands as well as from
            // OnNavigatedTo.
            if (Global.SelectedAccount?.activated != true) return;
            IsRefreshing = true;
            try
            {
                ResultInteractionVoteModel result = await WebApiHelper.GETVoteList(Page);
                if(result!=null)
                {
                    if (Page == 1)
                    {
                        Items.Clear();
                    }
                    List<InteractionVoteModel> temp = result.Votes;
                    if (temp != null)
                    {
                        // AddRange with the Add action raises one change notice for the whole
                        // batch rather than one notice per item.
                        Items.AddRange(temp,System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                    }
                    RaisePropertyChanged("Items");
                }
            }
            catch (Exception e)
            {
                UserDialogs.Instance.Toast(e.Message ?? "操作失败");
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        public ObservableRangeCollection<InteractionVoteModel> Items { get; set; }
        public ObservableRangeCollection<AdvertResource> HeadBanners { get; set; }

        public int SelectedPosition
        {
            get => _selectedPosition;
            set => SetProperty(ref _selectedPosition, value);
        }


        public DelegateCommand<object> ItemsCommand
        {
            // The command is created on first access and reused after that.
            get => _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async x =>
            {

                // Ignores anything that is not a vote item, including a null argument.
                if (!(x is InteractionVoteModel item))
                    return;
                if(string.IsNullOrEmpty(item.link_url))
                {
                    UserDialogs.Instance.Alert("未获取到外链信息", "注意", "确定");
                    return;
                }
                NavigationParameters parameters = new NavigationParameters();
                string url = item.link_url;
                // Joins with "&" when the link already has a query string and otherwise starts one
                // with "?". For example, "a?x=1" continues as "a?x=1&account_id=…".
                url += url.Contains("?") ? "&" : "?";
                // Whole seconds since 1970-01-01, computed from DateTime.Now and truncated to int.
                int t = (int)(DateTime.Now - new System.DateTime(1970, 1, 1)).TotalSeconds;
                // auth is MD5Helper.GetMd5String applied to accountid + t, and the query carries
                // account_id, timestamp and auth together.
                string auth = MD5Helper.GetMd5String(Global.SelectedAccount.accountid + t);
                url += string.Format("account_id={0}&timestamp={1}&auth={2}", Global.SelectedAccount.accountid, t, auth);
                // WebViewPageViewModel reads both keys: Title replaces its default heading, and
                // Url is the address it shows.
                parameters.Add("Title", Title);
                parameters.Add("Url", url);
                await NavigationService.NavigateAsync("WebViewPage", parameters);

            }));
        }


        /// <summary>
        /// Adds every advert returned by WebApiHelper.GETAdvertResource to HeadBanners. A null
        /// result makes the foreach throw, and that ends in the toast below like any other
        /// exception.
        /// </summary>
        async void LoadBanner()
        {
            try
            {
                List<AdvertResource> result = await WebApiHelper.GETAdvertResource();

                foreach (var item in result)
                    HeadBanners.Add(item);


            }
            catch (Exception e)
            {
                UserDialogs.Instance.Toast(e.Message ?? "操作失败");
            }
        }


        private DelegateCommand<object> _doRefreshCommand;
        /// <summary>
        /// Acts only while IsRefreshing is already true. It then restarts paging at 1, so LoadData
        /// clears the list before refilling it.
        /// </summary>
        public DelegateCommand<object> DoRefreshCommand =>
            _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>(x =>
            {
                if (Global.SelectedAccount?.activated != true) return;
                if (IsRefreshing)
                {
                    Page = 1;
                    LoadData();
                }
            }));
        private DelegateCommand<object> _itemAppearingCommand;
        /// <summary>
        /// Requests the next page when the appearing item is the last one and the item count is an
        /// exact multiple of 20. For example, with 40 items and the 40th appearing, Page becomes 40
        /// / 20 + 1 = 3. A count such as 35 means the last page was short, so nothing more loads.
        /// The IsRefreshing check keeps loads from overlapping.
        /// </summary>
        public DelegateCommand<object> ItemAppearingCommand =>
            _itemAppearingCommand ?? (_itemAppearingCommand = new DelegateCommand<object>(x =>
            {
                if (Global.SelectedAccount?.activated != true) return;
                if (!IsRefreshing)
                {
                    if (x is InteractionVoteModel item)
                    {
                        int pageSize = 20;
                        if (Items != null && Items.Count != 0 && Items.Count % pageSize == 0 && Items.ElementAt(Items.Count - 1).Equals(item))
                        {
                            Page = Items.Count / pageSize + 1;
                            LoadData();
                        }
                    }
                }
            }));

    }
}
