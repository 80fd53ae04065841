/*
 * Backs a page with two paged lists, Items1 of SiteFeedbackModel rows and Items2 of CommentModel
 * rows, shown above a strip of advert banners. The paging logic assumes pages of 20 rows. The
 * first navigation starts the banner load and both list loads; later navigations reuse what is
 * already loaded. Each list has its own page number and busy flag. A refresh command reloads page
 * 1, an item-appearing command fetches the next page when the last row shows, and a tap command
 * opens the row's detail page. FeedBackCommand opens FeedbackCreatePage.
 */
using System;
using System.Collections.Generic;
using Prism.Mvvm;
using QuaviTix.Helper;
using QuaviTix.Models;
using Prism.Commands;
using Prism.Navigation;
using MvvmHelpers;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Syncfusion.ListView.XForms;
using Acr.UserDialogs;
using System.Linq;

namespace QuaviTix.ViewModels
{
    public class FeedBackListPageViewModel : ViewModelBase
    {
        public FeedBackListPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Title = "我的反馈";
            Items1 = new ObservableRangeCollection<SiteFeedbackModel>();
            Items2= new ObservableRangeCollection<CommentModel>();
            HeadBanners = new ObservableRangeCollection<AdvertResource>();
        }

        /// <summary>
        /// Set on the first navigation, so later navigations to this page do not load banners and
        /// lists again.
        /// </summary>
        private bool Initial = false;
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (!Initial)
            {
                Initial = true;
                LoadBanner();

                LoadData1();
                LoadData2();
            }

        }

        /// <summary>
        /// Banner failures only show a toast; the two lists load independently of it.
        /// </summary>
        private async void LoadBanner()
        {
            try
            {
                var result = await WebApiHelper.GETAdvertResource();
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

        public ObservableRangeCollection<AdvertResource> HeadBanners { get; set; }


        #region 列表1

        public int Page1 { get; set; } = 1;

        private bool _isRefreshing1 = false;
        public bool IsRefreshing1 { get => _isRefreshing1; set => SetProperty(ref _isRefreshing1, value); }

        private async void LoadData1()
        {
            // The flag is set on the field without a change notice, so this does not switch on a
            // bound refresh indicator. It still blocks ItemAppearing1Command from starting another
            // page while this one loads.
            _isRefreshing1 = true;

            try
            {
                // The page asked for, as a later refresh may change Page1 before this answer comes.
                var page = Page1;
                var resultModel = await WebApiHelper.GETFeedBackList(page);

                if (resultModel != null)
                {
                    // Page 1 means a refresh, so the old rows are dropped before the fresh ones
                    // are added; later pages are appended.
                    if (page == 1)
                    {
                        Items1.Clear();
                    }

                    var temp = resultModel.Feedbacks;
                    if (temp != null)
                    {
                        // Adds the whole page with an Add change notice, keeping rows already
                        // shown in place.
                        Items1.AddRange(temp, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                    }

                    RaisePropertyChanged("Items1");
                }



            }
            catch (Exception e)
            {
                var message = e.Message;
                if (message == null) message = "操作失败";
                UserDialogs.Instance.Toast(message);
            }
            finally
            {
                // This runs after success and failure alike, so the refresh indicator stops and
                // paging can resume either way.
                if (_isRefreshing1)
                {
                    _isRefreshing1 = false;
                    RaisePropertyChanged("IsRefreshing1");
                }
            }
        }

        public ObservableRangeCollection<SiteFeedbackModel> Items1 { get; set; }

        private DelegateCommand<object> _items1Command;
        /// <summary>
        /// The parameter is the tapped row; anything that is not a SiteFeedbackModel is ignored,
        /// and the row's id goes to FeedbackDetailPage as "Id".
        /// </summary>
        public DelegateCommand<object> Items1Command => _items1Command ?? (_items1Command = new DelegateCommand<object>(async x =>
        {
            var item = x as SiteFeedbackModel;
            if (item == null) return;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("Id", item.id);
            await NavigationService.NavigateAsync("FeedbackDetailPage", parameters);
        }));


        private DelegateCommand<object> _doRefresh1Command;
        public DelegateCommand<object> DoRefresh1Command => _doRefresh1Command ??
                    (_doRefresh1Command = new DelegateCommand<object>((x) =>
                    {
                        // Acts only while _isRefreshing1 is true, as it is after IsRefreshing1 is
                        // set true or while a load is running; resetting Page1 makes LoadData1
                        // clear and refill the list.
                        if (_isRefreshing1)
                        {
                            Page1 = 1;
                            LoadData1();

                        }
                    }));

        private DelegateCommand<object> _itemAppearing1Command;
        public DelegateCommand<object> ItemAppearing1Command => _itemAppearing1Command ??
                    (_itemAppearing1Command = new DelegateCommand<object>((x) =>
                    {
                        if (!_isRefreshing1)
                        {
                            var item = x as SiteFeedbackModel;
                            // A count that is a multiple of 20 means every page so far came back
                            // full, so more rows may exist; a short last page stops further loads.
                            // Example: with 40 rows, when the 40th appears Page1 becomes 40 / 20 +
                            // 1 = 3.
                            if (Items1 != null && Items1.Count != 0 && Items1.Count % 20 == 0)
                            {
                                SiteFeedbackModel last = Items1.ElementAt(Items1.Count - 1);
                                // Only the last row triggers the load, so earlier rows scrolling
                                // into view do nothing.
                                if (last.Equals(item))
                                {
                                    Page1 = Items1.Count / 20 + 1;
                                    LoadData1();
                                }
                            }
                        }
                    }));
        #endregion



        #region 列表2


        public int Page2 { get; set; } = 1;

        private bool _isRefreshing2 = false;
        public bool IsRefreshing2 { get => _isRefreshing2; set => SetProperty(ref _isRefreshing2, value); }

        /// <summary>
        /// Same scheme as list 1, with CommentModel rows from the comment list endpoint and a
        /// separate page number and busy flag.
        /// </summary>
        private async void LoadData2()
        {
            _isRefreshing2 = true;

            try
            {
                var page = Page2;
                var resultModel = await WebApiHelper.GETContentBackList(page);

                if (resultModel != null)
                {
                    if (page == 1)
                    {
                        Items2.Clear();
                    }

                    var temp = resultModel.Comments;
                    if (temp != null)
                    {
                        Items2.AddRange(temp, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                    }

                    RaisePropertyChanged("Items2");
                }



            }
            catch (Exception e)
            {
                var message = e.Message;
                if (message == null) message = "操作失败";
                UserDialogs.Instance.Toast(message);
            }
            finally
            {
                if (_isRefreshing2)
                {
                    _isRefreshing2 = false;
                    RaisePropertyChanged("IsRefreshing2");
                }
            }
        }

        public ObservableRangeCollection<CommentModel> Items2 { get; set; }

        private DelegateCommand<object> _items2Command;
        /// <summary>
        /// A tapped comment opens ContentCommentDetail with its id as "CommentId".
        /// </summary>
        public DelegateCommand<object> Items2Command => _items2Command ?? (_items2Command = new DelegateCommand<object>(async x =>
        {
            var item = x as CommentModel;
            if (item == null) return;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("CommentId", item.id);
            await NavigationService.NavigateAsync("ContentCommentDetail", parameters);
        }));


        private DelegateCommand<object> _doRefresh2Command;
        public DelegateCommand<object> DoRefresh2Command => _doRefresh2Command ??
                    (_doRefresh2Command = new DelegateCommand<object>((x) =>
                    {
                        // As for list 1, this runs only while _isRefreshing2 is true and restarts
                        // at page 1.
                        if (_isRefreshing2)
                        {
                            Page2 = 1;
                            LoadData2();

                        }
                    }));

        private DelegateCommand<object> _itemAppearing2Command;
        public DelegateCommand<object> ItemAppearing2Command => _itemAppearing2Command ??
                    (_itemAppearing2Command = new DelegateCommand<object>((x) =>
                    {
                        if (!_isRefreshing2)
                        {
                            var item = x as CommentModel;
                            // Same paging rule as list 1: with 60 rows, when the 60th appears
                            // Page2 becomes 60 / 20 + 1 = 4.
                            if (Items2 != null && Items2.Count != 0 && Items2.Count % 20 == 0)
                            {
                                CommentModel last = Items2.ElementAt(Items2.Count - 1);
                                if (last.Equals(item))
                                {
                                    Page2 = Items2.Count / 20 + 1;
                                    LoadData2();
                                }
                            }
                        }
                    }));
        #endregion


        private DelegateCommand<object> _feedBackCommand;
        /// <summary>
        /// Opens the create page without a ContentId, so that page submits general site feedback.
        /// </summary>
        public DelegateCommand<object> FeedBackCommand => _feedBackCommand ??
                  (_feedBackCommand = new DelegateCommand<object>(async x =>
                  {

                      await NavigationService.NavigateAsync("FeedbackCreatePage");

                  }));



    }
}
