/*
 * Backs a paged list of feedback entries for one collection whose id arrives as the CollId
 * navigation parameter. Navigation stores that id and starts a load, and LoadData fetches the
 * current page through WebApiHelper.GETCollBackList. A page-1 load replaces the list and later
 * pages append to it. Pull-to-refresh restarts at page 1, and the appearance of the last item of a
 * full 20-item page requests the next one.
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
    public class CollBackListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only from a non-empty CollId parameter and used by every later load, including
        /// refresh and paging.
        /// </summary>
        private string collId;
        public int Page { get; set; } = 1;

        public CollBackListPageViewModel(INavigationService navigationService)
            : base (navigationService)
        {
            Title = "网友留言";
            Items = new ObservableRangeCollection<CollFeedbackModel>();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Without a non-empty CollId nothing is loaded and the list and its survey stay as they
            // were.
            parameters.TryGetValue<string>("CollId", out var id);
            if (!string.IsNullOrEmpty(id))
            {
                collId = id;
                // Page is not reset here, so this load requests whatever page the counter holds,
                // and only page 1 clears the list.
                LoadData();
            }
        }

        private bool _isRefreshing = false;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        private async void LoadData()
        {
            // Uses the property setter, so bindings are notified at the start of the load as well
            // as at the end.
            IsRefreshing = true;

            try
            {
                var result = await WebApiHelper.GETCollBackList(collId, Page);
                if (result != null)
                {
                    if (Page == 1)
                    {
                        Items.Clear();
                    }

                    var temp = result.CollFeedbacks;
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
                // Clears the flag after both success and failure so the indicator stops and paging
                // can resume.
                if (IsRefreshing)
                {
                    IsRefreshing = false;
                }
            }
        }

        public ObservableRangeCollection<CollFeedbackModel> Items { get; set; }

        private DelegateCommand<object> _itemsCommand;
        public DelegateCommand<object> ItemsCommand =>
            _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async (x) =>
            {

            }));

        private DelegateCommand<object> _doRefreshCommand;
        public DelegateCommand<object> DoRefreshCommand =>
            _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>((x) =>
            {
                // Acts only once the refresh flag is set, normally through the IsRefreshing
                // binding; it then reloads from page 1, which replaces the list.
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
                if (!_isRefreshing)
                {
                    var item = x as CollFeedbackModel;
                    // Pages forward only when the list holds whole pages of 20 and its last item
                    // appears; for example, 20 items lead to page 2, and 25 items stop paging.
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
