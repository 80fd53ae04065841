/*
 * Shows a paged list of project summaries with a banner strip above it. On the first navigation it
 * starts one request for page 1 of the projects and one for the banners. LoadData fetches the page
 * held in Page: page 1 replaces Items, and any later page is appended. ItemAppearingCommand works
 * out the next page from the item count, which assumes pages of 20. DoRefreshCommand resets to
 * page 1. Taps navigate to detail pages with an id parameter, and request errors appear as toasts.
 */
using QuaviTix.Helper;
using QuaviTix.Models;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuaviTix.ViewModels
{
    public class ProjectListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Set on the first OnNavigatedTo, so that coming back to this page does not reload the
        /// list or add the banners a second time.
        /// </summary>
        bool Initial = false;
        /// <summary>
        /// One-based page number sent to GETProjectInfoList; LoadData clears Items when it is 1 and
        /// appends otherwise.
        /// </summary>
        public int Page { get; set; } = 1;
        private DelegateCommand<object> _itemsCommand;
        private DelegateCommand<object> _doRefreshCommand;
        private DelegateCommand<object> _itemAppearingCommand;
        private bool _isBusy;
        private bool _isRefreshing = false;

        public ProjectListPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Title = "项目概况";
            Items = new ObservableRangeCollection<ProjectInfoModelT>();
            HeadBanners = new ObservableRangeCollection<AdvertResource>();
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (!Initial)
            {
                Initial = true;

                // Neither call is awaited, so both requests run concurrently and OnNavigatedTo
                // returns before any data arrives; results reach the view through the observable
                // collections.
                LoadData();
                LoadBanner();
            }
        }
        /// <summary>
        /// 广告栏图片
        /// </summary>
        private async void LoadBanner()
        {
            try
            {
                List<AdvertResource> result = await WebApiHelper.GETAdvertResource();
                // Banners are added one at a time, so each Add raises its own change event;
                // HeadBanners is never cleared, so the Initial guard is what prevents repeats.
                foreach(var item in result)
                {
                    HeadBanners.Add(item);
                }
            }
            catch(Exception e)
            {
                // Falls back to the fixed text when the exception message is null.
                Acr.UserDialogs.UserDialogs.Instance.Toast(e.Message ?? "操作失败");
            }
        }
        public ObservableRangeCollection<AdvertResource> HeadBanners { get; set; }
        /// <summary>
        /// 获取列表的方法,默认为false则调用获取列表的方法。
        /// 当下拉刷新时，设置为true，然后列表组件就重新刷新数据
        /// </summary>
        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            set { SetProperty(ref _isRefreshing, value); }
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        async Task LoadData()
        {
            try
            {
                //1.网络请求列表信息
                var result = await WebApiHelper.GETProjectInfoList(Page);
                // A null response leaves Items as it was.
                if (result != null)
                {
                    if (Page == 1)
                    {
                        // The clear happens only after the response arrives, so the old rows stay
                        // visible while page 1 loads.
                        Items.Clear();
                    }
                    var temp = result.Projects;
                    if(temp != null)
                    {
                        // AddRange adds the whole page with a single change notification.
                        Items.AddRange(temp);
                    }
                }
            }
            catch(Exception e)
            {
                Acr.UserDialogs.UserDialogs.Instance.Toast(e.Message ?? "操作失败");
            }
            
        }
        /// <summary>
        /// 要展示的项目集合
        /// </summary>
        public ObservableRangeCollection<ProjectInfoModelT> Items { get; set; }

        /// <summary>
        /// 项目点击事件
        /// </summary>
        public DelegateCommand<object> ItemsCommand => _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async x => {
            // The parameter is expected to be Syncfusion's ItemTappedEventArgs whose ItemData is a
            // ProjectInfoModelT; its id becomes the "ProjectId" parameter.
            var item = x as ItemTappedEventArgs;
            NavigationParameters parameters = new NavigationParameters() { { "ProjectId", ((ProjectInfoModelT)item.ItemData).id }};
            await NavigationService.NavigateAsync("ProjectDetailPage", parameters);
        }));
        /// <summary>
        /// 图文列表点击事件
        /// </summary>
        public async void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Handles ContentModel rows; it passes this page's Title and the row's _id to
            // NormalDetailPage.
            ContentModel item = e.ItemData as ContentModel;

            NavigationParameters parameters = new NavigationParameters() { { "Title", Title }, { "ContentId", item._id } };
            await NavigationService.NavigateAsync("NormalDetailPage", parameters);
        }

        /// <summary>
        /// 下拉刷新
        /// </summary>
        public DelegateCommand<object> DoRefreshCommand => _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>((x) =>
        {
            // With Page at 1, LoadData clears Items before adding the fresh first page.
            Page = 1;
            LoadData();
        }));

        /// <summary>
        /// 是否正在加载
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }


        /// <summary>
        /// 设置获取页码的方法
        /// </summary>
        public DelegateCommand<object> ItemAppearingCommand => _itemAppearingCommand ?? (_itemAppearingCommand = new DelegateCommand<object>(async (x) =>
        {
            // Loads more only when Items holds a whole number of 20-item pages: with 40 items Page
            // becomes 40/20+1 = 3, but with 45 the last page was short and nothing loads. IsBusy
            // blocks re-entry, because this command fires for every row that appears.
            if (!IsBusy && Items != null && Items.Count != 0 && Items.Count % 20 == 0)
            {
                IsBusy = true;
                Page = (Items.Count / 20) + 1;
                await LoadData();
                // LoadData catches its own exceptions, so IsBusy is reset even when the request
                // fails.
                IsBusy = false;
            }
        }));
    }
}
