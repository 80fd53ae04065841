/*
 * Shows a banner strip and a paged list of house entries for the section whose title arrives on
 * navigation. Loading starts only when a Title parameter is present, and it fetches the banners
 * and page 1 of the list. Refresh resets to page 1, and ItemAppearingCommand asks for the next
 * page, guarded by IsBusy against repeated requests from appearing items. Tapped list items open
 * HouseDetailPage with the house id, and ItemTapped opens NormalDetailPage for content items.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class HouseTabPageViewModel : ViewModelBase
    {
        public int Page { get; set; } = 1;

        string TitleTemp;


        public HouseTabPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Items = new ObservableRangeCollection<HouseInfoModelT>();
            HeadBanners = new MvvmHelpers.ObservableRangeCollection<AdvertResource>();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without a Title parameter nothing loads, so a navigation that carries no title
            // leaves the current data in place.
            if (parameters.ContainsKey("Title"))
            {
                parameters.TryGetValue("Title", out TitleTemp);

                if (TitleTemp != null)
                    Title = TitleTemp;


                // Neither call is awaited, so the banners and the list load at the same time.
                LoadBanner();
                LoadData();
            }
        }


        bool _isRefreshing = false;
        public bool IsRefreshing
        {
            set
            {
                SetProperty(ref _isRefreshing, value);
            }
            get { return _isRefreshing; }
        }

        public MvvmHelpers.ObservableRangeCollection<AdvertResource> HeadBanners { get; set; }
        private async void LoadBanner()
        {
            try
            {
                var result = await WebApiHelper.GETAdvertResource();
               
                    // Banners are appended one at a time; a null result throws on enumeration and
                    // ends in the toast below.
                    foreach (var item in result)
                        this.HeadBanners.Add(item);


            }
            catch (Exception e)
            {
                var message = e.Message;
                if (message == null) message = "操作失败";
                UserDialogs.Instance.Toast(message);
            }
        }


        /// <summary>
        /// Returns a Task so that ItemAppearingCommand can await it and keep IsBusy set until the
        /// page has arrived.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                var result = await WebApiHelper.GETHouseInfoList(Page);
               
                if (result != null)
                {

                    // Page 1 replaces the items and later pages append.
                    if (Page == 1)
                    {
                        Items.Clear();

                    }

                    var temp = result.HouseInfos;
                    if (temp != null)
                    {
                        Items.AddRange(temp);
                    }

                }
            }
            catch (Exception e)
            {
                var message = e.Message;
                // Fallback text when the exception message is null.
                if (message == null) message = "操作失败";
                UserDialogs.Instance.Toast(message);
            }
            finally
            {
                // Cleared through the property, so the bound refresh state is notified after both
                // success and failure.
                IsRefreshing = false;
            }
        }

        public MvvmHelpers.ObservableRangeCollection<HouseInfoModelT> Items { get; set; }

        DelegateCommand<object> _itemsCommand;
        public DelegateCommand<object> ItemsCommand =>
            _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async (x) =>
            {

                // Expects the Syncfusion tap arguments and reads the house id from their ItemData
                // as a HouseInfoModelT.
                var item = x as Syncfusion.ListView.XForms.ItemTappedEventArgs;

                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("HouseId", (item.ItemData as HouseInfoModelT).id);
               
                await NavigationService.NavigateAsync("HouseDetailPage", parameters);

            }));

        public async void ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // Treats the tapped item as a ContentModel and passes the page title and its _id to
            // NormalDetailPage.
            var item = e.ItemData as ContentModel;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("Title", Title);
            parameters.Add("ContentId", item._id);
   
            await NavigationService.NavigateAsync("NormalDetailPage", parameters);
        }


        DelegateCommand<object> _doRefreshCommand;
        public DelegateCommand<object> DoRefreshCommand =>
            _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>((x) =>
            {

                // LoadData is not awaited here, so the command returns before the data arrives.
                Page = 1;

                LoadData();
            }));



        bool _isBusy;
        public bool IsBusy
        {
            set { SetProperty(ref _isBusy, value); }
            get { return _isBusy; }
        }


        DelegateCommand<object> _itemAppearingCommand;
        public DelegateCommand<object> ItemAppearingCommand =>
            _itemAppearingCommand ?? (_itemAppearingCommand = new DelegateCommand<object>(async (x) =>
            {


                // Unlike the other list, this does not check which item appeared. Any item
                // appearing while the count is a multiple of 20 and no page is loading requests the
                // next page, which stays busy until it has arrived.
                if (!IsBusy && Items != null && Items.Count != 0 && Items.Count % 20 == 0)
                {
                    IsBusy = true;

                    // The next page number follows from the count: with 60 items, it is 60 / 20 +
                    // 1 = 4.
                    Page = (Items.Count / 20) + 1;

                    await LoadData();
                    IsBusy = false;
                }

            }));
    }
}
