/*
 * Shows a paged list of signing results and reloads page 1 on every navigation to the page.
 * LoadData sets _isRefreshing while a request is in flight and clears it in finally, raising
 * IsRefreshing at that point. DoRefreshCommand and ItemAppearingCommand both read that flag: a
 * refresh runs only while it is set, and a load-more runs only while it is clear. A load-more also
 * requires the appearing row to be the last one.
 */
using QuaviTix.Helper;
using QuaviTix.Models;
using MvvmHelpers;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;

namespace QuaviTix.ViewModels
{
    public class ProjectSignListPageViewModel : ViewModelBase
    {
        public int Page { get; set; } = 1;
        private DelegateCommand<object> _itemsCommand;
        private DelegateCommand<object> _doRefreshCommand;
        private DelegateCommand<object> _itemAppearingCommand;
        private bool _isRefreshing = false;

        public ProjectSignListPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            Title = "签约结果";
            Items = new ObservableRangeCollection<SignModel>();
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Resetting Page means each visit starts from a cleared first page.
            Page = 1;
            LoadData();
        }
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
        async void LoadData()
        {
            // Only the backing field is set and no notification is raised; it marks the request as
            // in flight so ItemAppearingCommand will not start another.
            _isRefreshing = true;
            try
            {
                //1.网络请求列表信息
                var result = await WebApiHelper.GETProjectSignList(Page);
                if (result != null)
                {
                    if (Page == 1)
                    {
                        Items.Clear();
                    }
                    var temp = result.Projects;
                    if (temp != null)
                    {
                        Items.AddRange(temp);
                    }
                    // Raises a change for the Items property itself, in addition to the
                    // collection's own events.
                    RaisePropertyChanged("Items");
                }
            }
            catch (Exception e)
            {
                Acr.UserDialogs.UserDialogs.Instance.Toast(e.Message ?? "操作失败");
            }
            finally
            {
                // Runs whether the request succeeded, returned null or threw, so the flag is
                // cleared and the view is told exactly once.
                if (_isRefreshing)
                {
                    _isRefreshing = false;
                    RaisePropertyChanged("IsRefreshing");
                }
            }
        }
        /// <summary>
        /// 要展示的项目集合
        /// </summary>
        public ObservableRangeCollection<SignModel> Items { get; set; }

        /// <summary>
        /// 项目点击事件
        /// </summary>
        public DelegateCommand<object> ItemsCommand => _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async x => {
            // The pattern match ignores any parameter that is not a SignModel, null included.
            if(x is SignModel item)
            {
                NavigationParameters parameters = new NavigationParameters() { { "ProjectId", item.id } };
                await NavigationService.NavigateAsync("ProjectDetailPage", parameters);
            }
        }));


        /// <summary>
        /// 下拉刷新
        /// </summary>
        public DelegateCommand<object> DoRefreshCommand => _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>((x) =>
        {
            // DoRefreshCommand reloads only while _isRefreshing is true; otherwise it does
            // nothing.
            if (_isRefreshing)
            {
                Page = 1;
                LoadData();
            }
        }));

        /// <summary>
        /// 上拉加载
        /// </summary>
        public DelegateCommand<object> ItemAppearingCommand => _itemAppearingCommand ?? (_itemAppearingCommand = new DelegateCommand<object>((x) =>
        {
            if (!_isRefreshing)
            {
                // The row that just appeared; a failed cast gives null, which will not match the
                // last item.
                var model = x as SignModel;
                if (Items != null && Items.Count != 0 && Items.Count % 20 == 0)
                {
                    var last = Items.ElementAt(Items.Count - 1);
                    // For example, with 20 items the 20th row appearing sets Page to 2; rows
                    // earlier in the list trigger nothing.
                    if (last.Equals(model))
                    {
                        Page = (Items.Count / 20) + 1;
                        LoadData();
                    }
                }
            }

        }));
    }
}
