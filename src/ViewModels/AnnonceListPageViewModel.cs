/*
 * Backs a page that shows three separately paged lists of content, each fetched from its own
 * channel through WebApiHelper.GETContentList. Each list has its own page counter, refresh flag,
 * collection, load method, pull-to-refresh command and item-appearing command, and the three sets
 * share no state apart from the title and the navigation service. A load for page 1 clears its
 * list before appending, and any later page appends, so the counter decides whether fetched data
 * replaces or extends the list. Paging forward happens when the last item of a list whose length
 * is a multiple of 20 appears. Refreshing and each navigation reset the counter to 1, and tapping
 * an item opens NormalDetailPage for it.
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
    public class AnnonceListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Next page to request for list 1; the refresh command and navigation set it back to 1,
        /// and ItemAppearingCommand1 sets it to Count / 20 + 1.
        /// </summary>
        public int Page1 { get; set; } = 1;
        public int Page2 { get; set; } = 1;
        public int Page3 { get; set; } = 1;

        public AnnonceListPageViewModel(INavigationService navigationService)
            : base (navigationService)
        {
            Title = "公示公告";
            // The collections are created once and then cleared and appended in place, so bindings
            // keep the same instances.
            Items1 = new ObservableRangeCollection<ContentModel>();
            Items2 = new ObservableRangeCollection<ContentModel>();
            Items3 = new ObservableRangeCollection<ContentModel>();
        }

        /// <summary>
        /// Runs on every navigation to this page, so all three lists are fetched again from page 1,
        /// which replaces what they held.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The ItemAppearing commands may have moved the counters past 1 on an earlier visit;
            // putting them back at 1 makes each load clear its list.
            Page1 = Page2 = Page3 = 1;

            // The loads are started without being awaited, so they run at the same time and each
            // touches only its own list and flag.
            LoadData1();
            LoadData2();
            LoadData3();
        }

        /// <summary>
        /// Set by a load while it runs and by a binding through IsRefreshing1; the refresh command
        /// acts only when it is true, and the appearing command only when it is false.
        /// </summary>
        private bool _isRefreshing1 = false;
        public bool IsRefreshing1
        {
            get => _isRefreshing1;
            set => SetProperty(ref _isRefreshing1, value);
        }

        private bool _isRefreshing2 = false;
        public bool IsRefreshing2
        {
            get => _isRefreshing2;
            set => SetProperty(ref _isRefreshing2, value);
        }

        private bool _isRefreshing3 = false;
        public bool IsRefreshing3
        {
            get => _isRefreshing3;
            set => SetProperty(ref _isRefreshing3, value);
        }

        public ObservableRangeCollection<ContentModel> Items1 { get; set; }
        public ObservableRangeCollection<ContentModel> Items2 { get; set; }
        public ObservableRangeCollection<ContentModel> Items3 { get; set; }

        /// <summary>
        /// Fetches Page1 of Channel_Notice1 and merges it into Items1; the method is async void, so
        /// any failure is caught here and shown as a toast rather than reaching the caller.
        /// </summary>
        private async void LoadData1()
        {
            // The backing field is written directly, so no change notice goes out at the start,
            // but the flag still keeps ItemAppearingCommand1 from requesting more pages while this
            // call runs.
            _isRefreshing1 = true;

            try
            {
                var result = await WebApiHelper.GETContentList(Global.Channel_Notice1, Page1);
                if (result != null)
                {
                    // Page 1 means a fresh list, so old items are dropped; any other page is
                    // appended to what was already loaded.
                    if (Page1 == 1)
                    {
                        Items1.Clear();
                    }

                    var temp = result.Contents;
                    // A response without Contents leaves the list as it stands, or empty after a
                    // page-1 clear.
                    if(temp != null)
                    {
                        Items1.AddRange(temp);
                    }

                    RaisePropertyChanged("Items1");
                }
            }
            catch(Exception ex)
            {
                // The fallback text is shown only when the exception message is null.
                UserDialogs.Instance.Toast(ex.Message ?? "评估公告加载失败");
            }
            finally
            {
                // Runs on success and on failure alike, so the refresh indicator is always cleared
                // and notified once the call ends.
                _isRefreshing1 = false;
                RaisePropertyChanged("IsRefreshing1");
            }
        }

        /// <summary>
        /// Same steps as LoadData1, using Channel_Notice2, Page2, Items2 and the second refresh
        /// flag.
        /// </summary>
        private async void LoadData2()
        {
            _isRefreshing2 = true;

            try
            {
                var result = await WebApiHelper.GETContentList(Global.Channel_Notice2, Page2);
                if (result != null)
                {
                    if (Page2 == 1)
                    {
                        Items2.Clear();
                    }

                    var temp = result.Contents;
                    if(temp != null)
                    {
                        Items2.AddRange(temp);
                    }

                    RaisePropertyChanged("Items2");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(ex.Message ?? "评估公告加载失败");
            }
            finally
            {
                _isRefreshing2 = false;
                RaisePropertyChanged("IsRefreshing2");
            }
        }

        /// <summary>
        /// Same steps as LoadData1, using Channel_Notice3, Page3, Items3 and the third refresh
        /// flag.
        /// </summary>
        private async void LoadData3()
        {
            _isRefreshing3 = true;

            try
            {
                var result = await WebApiHelper.GETContentList(Global.Channel_Notice3, Page3);
                if (result != null)
                {
                    if (Page3 == 1)
                    {
                        Items3.Clear();
                    }

                    var temp = result.Contents;
                    if(temp != null)
                    {
                        Items3.AddRange(temp);
                    }

                    RaisePropertyChanged("Items3");
                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Toast(ex.Message ?? "补偿公告加载失败");
            }
            finally
            {
                _isRefreshing3 = false;
                RaisePropertyChanged("IsRefreshing3");
            }
        }

        private DelegateCommand<object> _itemsCommand;
        public DelegateCommand<object> ItemsCommand =>
            _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async (x) =>
            {
                // Taps on anything other than a ContentModel are ignored.
                if (!(x is ContentModel)) return;

                var parameters = new NavigationParameters();
                parameters.Add("Title", this.Title);
                // The detail page is given this page's title and the item's _id to load the
                // content with.
                parameters.Add("ContentId", (x as ContentModel)._id);

                await NavigationService.NavigateAsync("NormalDetailPage", parameters);
            }));

        private DelegateCommand<object> _doRefreshCommand1;
        public DelegateCommand<object> DoRefreshCommand1 =>
            _doRefreshCommand1 ?? (_doRefreshCommand1 = new DelegateCommand<object>((x) =>
            {
                // Acts only while the flag is already true, as it is once the pull-to-refresh
                // binding has set IsRefreshing1; a tap with the flag false does nothing.
                if (_isRefreshing1)
                {
                    // Restarting from page 1 makes LoadData1 clear Items1 before adding the fresh
                    // results.
                    Page1 = 1;
                    LoadData1();
                }
            }));

        private DelegateCommand<object> _doRefreshCommand2;
        public DelegateCommand<object> DoRefreshCommand2 =>
            _doRefreshCommand2 ?? (_doRefreshCommand2 = new DelegateCommand<object>((x) =>
            {
                if (_isRefreshing2)
                {
                    Page2 = 1;
                    LoadData2();
                }
            }));

        private DelegateCommand<object> _doRefreshCommand3;
        public DelegateCommand<object> DoRefreshCommand3 =>
            _doRefreshCommand3 ?? (_doRefreshCommand3 = new DelegateCommand<object>((x) =>
            {
                if (_isRefreshing3)
                {
                    Page3 = 1;
                    LoadData3();
                }
            }));

        private DelegateCommand<object> _itemAppearingCommand1;
        public DelegateCommand<object> ItemAppearingCommand1 =>
            _itemAppearingCommand1 ?? (_itemAppearingCommand1 = new DelegateCommand<object>((x) =>
            {
                // No further page is requested while a load for this list is running.
                if (!_isRefreshing1)
                {
                    var item = x as ContentModel;
                    // A count that is a multiple of 20 is read as all pages so far being full; a
                    // count such as 37 means the last page came back short, so paging stops.
                    if (Items1 != null && Items1.Count != 0 && Items1.Count % 20 == 0)
                    {
                        var last = Items1.ElementAt(Items1.Count - 1);
                        // Only the appearance of the current last item triggers the next page; if
                        // x is not a ContentModel, item is null and this test fails.
                        if (last.Equals(item))
                        {
                            // Example: with 40 items the next request is for page 40 / 20 + 1 = 3.
                            Page1 = Items1.Count / 20 + 1;
                            LoadData1();
                        }
                    }
                }
            }));

        /// <summary>
        /// Same paging rule as ItemAppearingCommand1, applied to Items2, Page2 and LoadData2.
        /// </summary>
        private DelegateCommand<object> _itemAppearingCommand2;
        public DelegateCommand<object> ItemAppearingCommand2 =>
            _itemAppearingCommand2 ?? (_itemAppearingCommand2 = new DelegateCommand<object>((x) =>
            {
                if (!_isRefreshing2)
                {
                    var item = x as ContentModel;
                    if (Items2 != null && Items2.Count != 0 && Items2.Count % 20 == 0)
                    {
                        var last = Items2.ElementAt(Items2.Count - 1);
                        if (last.Equals(item))
                        {
                            Page2 = Items2.Count / 20 + 1;
                            LoadData2();
                        }
                    }
                }
            }));

        /// <summary>
        /// Same paging rule as ItemAppearingCommand1, applied to Items3, Page3 and LoadData3.
        /// </summary>
        private DelegateCommand<object> _itemAppearingCommand3;
        public DelegateCommand<object> ItemAppearingCommand3 =>
            _itemAppearingCommand3 ?? (_itemAppearingCommand3 = new DelegateCommand<object>((x) =>
            {
                if (!_isRefreshing3)
                {
                    var item = x as ContentModel;
                    if (Items3 != null && Items3.Count != 0 && Items3.Count % 20 == 0)
                    {
                        var last = Items3.ElementAt(Items3.Count - 1);
                        if (last.Equals(item))
                        {
                            Page3 = Items3.Count / 20 + 1;
                            LoadData3();
                        }
                    }
                }
            }));
    }
}
