/*
 * Backs a paged list of interaction collections with a banner strip above it, loaded through
 * WebApiHelper. The first navigation to an instance loads the banners once and then either loads
 * the list, if the selected account is activated, or shows an action sheet. That sheet either
 * reports that identity details are under review or offers to open ProfileEditPage through GoBind.
 * Paging and refresh follow the same page-counter rules as the other list pages, but both commands
 * do nothing unless the account is activated.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using SelectionChangedEventArgs = Syncfusion.XForms.TabView.SelectionChangedEventArgs;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QuaviTix.ViewModels
{
    public class CollListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Set before the account check, so the banners, the first list load and the prompt happen
        /// once per instance; a later return to the page, even after binding, loads nothing until a
        /// refresh.
        /// </summary>
        private bool isInitial = false;

        public int Page { get; set; } = 1;

        public CollListPageViewModel(INavigationService navigationService)
            : base (navigationService)
        {
            Title = "民意征集";
            Items = new ObservableRangeCollection<InteractionCollModel>();
            HeadBanners = new ObservableRangeCollection<AdvertResource>();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (isInitial)
                return;

            isInitial = true;

            LoadBanner();

            if (Global.SelectedAccount?.activated == true)
            {
                LoadData();
            }
            else
            {
                var config = new ActionSheetConfig();
                string text = null;
                // Id number and both photos all present is taken as identity submitted but not yet
                // activated, so only a notice is shown.
                if (Global.SelectedAccount != null && !string.IsNullOrEmpty(Global.SelectedAccount.id_no) && !string.IsNullOrEmpty(Global.SelectedAccount.photo_back) && !string.IsNullOrEmpty(Global.SelectedAccount.photo_front))
                {
                    //提示身份信息正在审核
                    text = "您的身份信息正在审核，请稍后...";
                    config.Title = text;
                    config.Message = text;
                    config.SetMessage(text);
                    config.SetDestructive("知道了", null, null);
                    UserDialogs.Instance.ActionSheet(config);
                }
                else
                {
                    text = "必需是基地中的征收户才能使用该功能！\n需要去绑定身份证吗？";
                    config.Title = text;
                    config.Message = text;
                    config.SetMessage(text);
                    config.SetCancel("不绑定", null, null);
                    // Only the bind action has a handler; choosing it calls GoBind.
                    config.SetDestructive("去绑定", GoBind, null);
                    UserDialogs.Instance.ActionSheet(config);
                }
            }
        }

        public async void GoBind()
        {
            await NavigationService.NavigateAsync("ProfileEditPage");
        }

        private bool _isRefreshing = false;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        private async void LoadData()
        {
            // Written without a change notice; the flag still blocks ItemAppearingCommand from
            // loading more while this call runs.
            _isRefreshing = true;

            try
            {
                var result = await WebApiHelper.GETInteractionCollList(Page);
                if (result != null)
                {
                    if (Page == 1)
                    {
                        Items.Clear();
                    }

                    var temp = result.interactionColls;
                    if (temp != null)
                    {
                        Items.AddRange(temp);
                    }

                    RaisePropertyChanged("Items");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(ex.Message ?? "操作失败");
            }
            finally
            {
                // Notifies only when the flag is still set, clearing it after success or failure.
                if (_isRefreshing)
                {
                    _isRefreshing = false;
                    this.RaisePropertyChanged("IsRefreshing");
                }
            }
        }

        public ObservableRangeCollection<InteractionCollModel> Items { get; set; }
        public ObservableRangeCollection<AdvertResource> HeadBanners { get; set; }

        private int _selectedPosition;
        public int SelectedPosition
        {
            get => _selectedPosition;
            set => SetProperty(ref _selectedPosition, value);
        }

        private DelegateCommand<object> _itemsCommand;
        public DelegateCommand<object> ItemsCommand =>
            _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async (x) =>
            {
                if (!(x is InteractionCollModel)) return;

                var parameters = new NavigationParameters();
                parameters.Add("Title",  "民意征集");
                parameters.Add("Id", (x as InteractionCollModel).id);

                // The detail page receives a fixed title and the collection's id.
                await NavigationService.NavigateAsync("SolicitationDetailPage", parameters);
            }));

        /// <summary>
        /// Appends to HeadBanners without clearing, which relies on isInitial to run it only once;
        /// a null result throws inside foreach and ends up in the toast.
        /// </summary>
        private async void LoadBanner()
        {
            try
            {
                var result = await WebApiHelper.GETAdvertResource();
                foreach (var item in result)
                    this.HeadBanners.Add(item);
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(ex.Message ?? "操作失败");
            }
        }


        private DelegateCommand<object> _doRefreshCommand;
        public DelegateCommand<object> DoRefreshCommand =>
            _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>((x) =>
            {
                // Refresh does nothing for an unactivated or missing account, which matches the
                // first load having been skipped.
                if (Global.SelectedAccount?.activated != true)
                    return;

                if (_isRefreshing)
                {
                    Page = 1;
                    LoadData();
                }
            }));

        private DelegateCommand<object> _itemAppearingCommand;
        public DelegateCommand<object> ItemAppearingCommand =>
            _itemAppearingCommand ?? (_itemAppearingCommand = new DelegateCommand<object>((x) =>
            {
                // Same activation check, so no page beyond the first is requested for an
                // unactivated or missing account.
                if (Global.SelectedAccount?.activated != true)
                    return;

                if (!_isRefreshing)
                {
                    var item = x as InteractionCollModel;
                    // Example: 60 items with the last one appearing requests page 60 / 20 + 1 = 4;
                    // 45 items request nothing more.
                    if (Items != null && Items.Count != 0 && Items.Count % 20 == 0)
                    {
                        var last = Items.ElementAt(Items.Count - 1);
                        if (last.Equals(item))
                        {
                            Page = Items.Count / 20 + 1;
                            LoadData();
                        }
                    }
                }
            }));
    }
}
