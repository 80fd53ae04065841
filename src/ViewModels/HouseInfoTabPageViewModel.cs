/*
 * Shows a paged list of house entries loaded from the web API, twenty per page. Every navigation
 * to the page resets to page 1 and reloads, and pull-to-refresh does the same. The item-appearing
 * command asks for the next page when the last loaded item comes into view. The private refresh
 * flag also serves as a loading guard that LoadData and both commands share. Tapping an item opens
 * HouseDetailPage with its id.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaviTix.ViewModels
{
    public class HouseInfoTabPageViewModel : ViewModelBase
    {
        public int Page { get; set; } = 1;

        public int Page1 { get; set; } = 1;

        string TitleTemp;

        public HouseInfoTabPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Items = new ObservableRangeCollection<HouseInfoModelT>();
            Items1 = new ObservableRangeCollection<HouseInfoModelT>();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);



            // The title is replaced only when the parameter is present.
            parameters.TryGetValue("Title", out TitleTemp);
            if(TitleTemp != null)
            Title = TitleTemp;


            // Loads on every navigation to this page, including returning from the detail page,
            // from page 1, which replaces the list.
            Page = 1;
            LoadData();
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

        bool _isRefreshing1 = false;
        public bool IsRefreshing1
        {
            set
            {
                SetProperty(ref _isRefreshing1, value);
            }
            get { return _isRefreshing1; }
        }

        private async void LoadData()
        {
            // The backing field is set without a notification, so the view is not told that a load
            // started. It acts as a guard that keeps ItemAppearingCommand from requesting another
            // page while this load runs.
            _isRefreshing = true;
            try
            {
                var result = await WebApiHelper.GETHouseInfoList(Page);

                if (result != null)
                {


                    // Page 1 replaces the list, and later pages append to it.
                    if (Page == 1)
                    {
                        Items.Clear();

                    }

                    var temp = result.HouseInfos;
                    if (temp != null)
                    {
                        Items.AddRange(temp);
                    }
                    RaisePropertyChanged("Items");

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

                // The flag is cleared and announced after both success and failure, so the bound
                // IsRefreshing reads false again once the load ends.
                if (_isRefreshing == true)
                {
                    _isRefreshing = false;
                    RaisePropertyChanged("IsRefreshing");
                }
            }
        }

        public MvvmHelpers.ObservableRangeCollection<HouseInfoModelT> Items { get; set; }
        public MvvmHelpers.ObservableRangeCollection<HouseInfoModelT> Items1 { get; set; }

        DelegateCommand<object> _itemsCommand;
        public DelegateCommand<object> ItemsCommand =>
            _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async (x) =>
            {

                var item = x as HouseInfoModelT;



                if (item == null) return;

                NavigationParameters parameters = new NavigationParameters();
                // No BuildId is passed, so the detail page's buildId stays null for its first
                // request.
                parameters.Add("HouseId", item.id);

               await NavigationService.NavigateAsync("HouseDetailPage", parameters);

            }));



        DelegateCommand<object> _doRefreshCommand;
        public DelegateCommand<object> DoRefreshCommand =>
            _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>((x) =>
            {
                // Reloads page 1 only while the refresh flag is true; when it is false, the
                // command does nothing.
                if (_isRefreshing == true)
                {
                    Page = 1;
                    LoadData();
                }
            }));


        DelegateCommand<object> _itemAppearingCommand;
        public DelegateCommand<object> ItemAppearingCommand =>
            _itemAppearingCommand ?? (_itemAppearingCommand = new DelegateCommand<object>((x) =>
            {
                if (_isRefreshing == false)
                {
                    var item = x as HouseInfoModelT;

                    // A non-zero count that is a multiple of 20 means the last page came back
                    // full, and a shorter page ends paging. Loading starts only when the appearing
                    // item is the last one: with 40 items, the next page is 40 / 20 + 1 = 3.
                    if (Items != null && Items.Count != 0 && Items.Count % 20 == 0)
                    {

                        var current = Items.ElementAt(Items.Count - 1);

                        if (current.Equals(item))
                        {
                            Page = (Items.Count / 20) + 1;

                            LoadData();
                        }
                    }
                }
            }));


    }


}
