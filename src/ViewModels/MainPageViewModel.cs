/*
 * Drives the home page: it builds a fixed grid of channel shortcuts, loads the home feed and
 * project list from the web API, and turns taps into Prism navigations. The constructor builds the
 * grid and subscribes to "HomeUpdate" so a message can trigger a refresh; initialize() then starts
 * the first full load, with a loading dialog, only once. LoadData fills SolicitationDynamics,
 * rebuilds the grid with the returned IsColl/IsVote flags and, unless only contents are wanted,
 * replaces Projects and syncs the CurrentProjectName label with Global.SelectedProject. Changing
 * ProjectSelectPosition stores the new project in Global and reloads just the feed, while
 * ChannelCommand maps the tapped cell's channel name to a target page, using channelDict for
 * channels that have sub-channels.
 */
using Xamarin.Forms;
using System;
using System.Linq;
using System.Collections.Generic;
using QuaviTix.Models;
using System.Collections.ObjectModel;
using Prism.Commands;
using Prism.Navigation;
using QuaviTix.Helper;
using Acr.UserDialogs;
using MvvmHelpers;

namespace QuaviTix.ViewModels
{
    public class MainPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Created hidden and reused by every load; LoadData checks IsShowing before Show and Hide,
        /// so a retried load does not show it a second time.
        /// </summary>
        IProgressDialog loading = UserDialogs.Instance.Loading(show: false);

        /// <summary>
        /// hasInit is set by Init and hasLoad by initialize; IsColl and IsVote keep the flags from
        /// the last home response that had contents, and are passed on to Init.
        /// </summary>
        private bool hasLoad, hasInit, IsColl, IsVote;
        /// <summary>
        /// Set by the first failed request; it is not reset in this class, so only that first
        /// failure is retried and every later one shows a toast.
        /// </summary>
        private bool hasRetry;

        private int _selectedPosition;
        /// <summary>
        /// Public field read by lvDynamicHeight for each feed row; until it is assigned it is 0 and
        /// the height reduces to the fixed 50.
        /// </summary>
        public int RowHeight;
        private int _lvDynamicHeight;

        /// <summary>
        /// Label handed in from outside; while it is null, LoadData writes no project title and the
        /// ProjectSelectPosition setter neither updates Global.SelectedProject nor reloads.
        /// </summary>
        public Label CurrentProjectName;
        private int _projectSelectPosition;

        /// <summary>
        /// Maps a channel name to its ordered sub-channels, each a dictionary with "name" and "id"
        /// keys; filled by Init and read by ChannelCommand to choose between a tab page and a
        /// single list page.
        /// </summary>
        private Dictionary<string, List<Dictionary<string, string>>> channelDict = new Dictionary<string, List<Dictionary<string, string>>>();

        /// <summary>
        /// Time of the last accepted channel tap, in the units of BaseHelper.GetTimeStamp; starting
        /// at 0 lets the first tap through.
        /// </summary>
        private double oldStamp = 0;

        public MainPageViewModel(INavigationService navigationService)
           : base(navigationService)

        {
            Title = "首页";
            Projects = new ObservableCollection<HomeProjectInfoModel>();

            SolicitationDynamics = new ObservableRangeCollection<RelationModel>();
            // Builds the channel grid at once with both flags false, so shortcuts are there before
            // any data arrives.
            Init(false, false);

            // Any "HomeUpdate" message reloads feed and projects without the dialog; its int
            // argument is not read.
            MessagingCenter.Subscribe<object, int>(this, "HomeUpdate", (sender, arg) =>
            {
                LoadData(false, false);
            });
        }

        /// <summary>
        /// Init runs only if it has not yet run. hasLoad is set as soon as LoadData starts, not
        /// when it ends, because LoadData is async void; a later call therefore never starts a
        /// second load, even if the first one is still pending or failed.
        /// </summary>
        public void initialize()
        {
            if (!hasInit)
            {
                Init(false, false);
            }

            if (!hasLoad)
            {
                LoadData(true, false);
                hasLoad = true;
            }
        }

        /// <summary>
        /// async void, so callers cannot await it and its exceptions are handled inside.
        /// showLoading controls the dialog; onlyContents true refreshes only the feed and leaves
        /// the project list and label alone.
        /// </summary>
        private async void LoadData(bool showLoading, bool onlyContents)
        {
            if (showLoading && !loading.IsShowing)
                loading.Show();

            try
            {
                var result = await WebApiHelper.GETHomeInfo();

                // The dialog is hidden as soon as any response arrives, before the lists are
                // touched.
                if (loading.IsShowing)
                    loading.Hide();

                if (result != null)
                {
                    // Cleared only when a response exists; a null result leaves the previous feed
                    // on screen.
                    SolicitationDynamics.Clear();

                    if (result.Contents != null)
                    {
                        foreach (var item in result.Contents)
                        {
                            // Only type "2" items are articles tied to a channel; an unknown
                            // channel id, or no ChannelDicts at all, gets an empty label instead of
                            // a lookup exception.
                            if ("2".Equals(item.type) && !string.IsNullOrEmpty(item.channelId))
                            {
                                item.ChannelStr = result.ChannelDicts != null && result.ChannelDicts.ContainsKey(item.channelId) ? result.ChannelDicts[item.channelId] : "";
                            }

                            SolicitationDynamics.Add(item);
                        }

                        // The grid is rebuilt only when Contents is non-null, so a response
                        // without contents keeps the old flags and channels.
                        IsColl = result.IsColl;
                        IsVote = result.IsVote;
                        Init(IsColl, IsVote);

                        // lvDynamicHeight is worked out in its getter, so adding items does not
                        // notify it; this explicit notification makes the view read the new
                        // height.
                        RaisePropertyChanged("lvDynamicHeight");
                    }

                    if (!onlyContents)
                    {
                        if (result.Project != null)
                        {
                            // A new collection replaces the old instance, so the
                            // RaisePropertyChanged("Projects") below is what makes bindings see
                            // the new list.
                            Projects = new ObservableCollection<HomeProjectInfoModel>(result.Project);
                        }

                        if (Projects != null && Projects.Count != 0 && CurrentProjectName != null)
                        {
                            // The label shows the selected project after a full load, or the first
                            // one, which becomes the selection when none exists yet.
                            CurrentProjectName.Text = (Projects.FirstOrDefault(p => p.id == Global.SelectedProject) ?? Projects.ElementAt(0)).title;

                            // Example: with no selection and projects [A, B], FirstOrDefault finds
                            // nothing, the label shows A's title, and A's id is stored here.
                            if (string.IsNullOrEmpty(Global.SelectedProject))
                            {
                                Global.SelectedProject = Projects.ElementAt(0).id;
                            }
                        }

                        RaisePropertyChanged("Projects");
                    }
                }
            }
            catch (Exception ex)
            {
                // On the first exception the same request is started again with the same
                // arguments; the dialog is still showing then and is not shown twice. A second
                // failure hides it and toasts the exception message, or the fallback text when the
                // message is empty.
                if (hasRetry)
                {
                    if (loading.IsShowing)
                        loading.Hide();

                    var msg = ex.Message;

                    if (String.IsNullOrEmpty(msg))
                        msg = "首页信息获取失败";

                    UserDialogs.Instance.Toast(msg);
                }
                else
                {
                    hasRetry = true;
                    LoadData(showLoading, onlyContents);
                }
            }

        }

        /// <summary>
        /// Rebuilds channelDict and HeaderChannels on every call. channels, icons and channelIds
        /// are parallel lists read at the same index, so all three must keep the same length and
        /// order.
        /// </summary>
        private void Init(bool showColl, bool showVote)
        {
            var channels = new List<string>() { "政策法规", "项目概况", "公示公告", "补偿方案", "民意征集", "征收动态", "征收决定", "补偿结果", "调查认定结果", "评估结果", "签约结果", "房源信息", "办理指南", "监督电话", "在线调查" };
            var icons = new List<string>() { "ic_channel12.png", "ic_channel11.png", "ic_channel14.png", "ic_channel13.png", "ic_channel24.png", "ic_channel37.png", "ic_channel36.png", "ic_channel35.png", "ic_channel21.png", "ic_channel22.png", "ic_channel23.png", "ic_channel33.png", "ic_channel31.png", "ic_channel32.png", "ic_channel34.png" };

            // Entries that are not hex ids belong to channels that ChannelCommand routes by name
            // alone, so their id value is never passed on.
            var channelIds = new List<string>() { "5b07bbf27f8b9a1b0ec7cc19", "1", "5b07bc127f8b9a4d0ebe403f", "5b07bc077f8b9afd0dbdf2b9", "民意征集", "5b470fdc35ff841411000000", "5b31ff9f7f8b9a0a47845cf8", "5b32015a7f8b9a9f4b845cf8", "5b07bc727f8b9a6f0e9ead57", "5b07bc7f7f8b9a4e0e7948e4", "1", "房源信息", "5b07bd457f8b9a3e0e84d43d", "5b1600ff7f8b9aaf1babfbc7", "在线调查" };


            // The indexer overwrites an existing key, so calling Init again replaces these lists
            // instead of throwing on a duplicate key. Only the four names given sub-lists here
            // open a tab page.
            channelDict["政策法规"] = new List<Dictionary<string, string>>() { new Dictionary<string, string>() {
                { "name", "上级政策法规" },
                { "id", "5b34814d7f8b9ad209127f9d" }
            }, new Dictionary<string, string>() {
                { "name", "本级政策办法" },
                { "id", "5b3481567f8b9ae409bd4382" }
            }, new Dictionary<string, string>() {
                { "name", "政策解读" },
                { "id", "5b3481627f8b9ac009a00606" }
            } };
            channelDict["公示公告"] = new List<Dictionary<string, string>>() { new Dictionary<string, string>() {
                { "name", "征收公告" },
                { "id", "5b07bc4a7f8b9a730eecc401" }
            }, new Dictionary<string, string>() {
                { "name", "评估公告" },
                { "id", "5b07bc577f8b9a820e985177" }
            }, new Dictionary<string, string>() {
                { "name", "补偿公告" },
                { "id", "5b07bc647f8b9a790e985177" }
            }, new Dictionary<string, string>() {
                { "name", "征收范围" },
                { "id", "5b31fdde7f8b9a5943845cf8" }
            }, new Dictionary<string, string>() {
                { "name", "暂停办理相关手续" },
                { "id", "5b31fe007f8b9a4c45845cf8" }
            }, new Dictionary<string, string>() {
                { "name", "征询改建意愿" },
                { "id", "5b31fe0f7f8b9a59433c3535" }
            }, new Dictionary<string, string>() {
                { "name", "论证征收补偿方案" },
                { "id", "5b31fe1b7f8b9a2e453c3535" }
            }, new Dictionary<string, string>() {
                { "name", "征收补偿方案征求意见" },
                { "id", "5b31fe2d7f8b9a3c44d011ea" }
            }, new Dictionary<string, string>() {
                { "name", "征收补偿方案意见反馈" },
                { "id", "5b31fe477f8b9ad543a00606" }
            }, new Dictionary<string, string>() {
                { "name", "选定评估机构" },
                { "id", "5b31fe527f8b9ae244302c74" }
            } };
            channelDict["调查认定结果"] = new List<Dictionary<string, string>>() { new Dictionary<string, string>() {
                { "name", "调查结果" },
                { "id", "5b07bc727f8b9a6f0e9ead57" }
            }, new Dictionary<string, string>() {
                { "name", "认定结果" },
                { "id", "5b31fe7f7f8b9ad145845cf8" }
            } };

            channelDict["办理指南"] = new List<Dictionary<string, string>>() { new Dictionary<string, string>() {
                { "name", "征收项目现场办公点征收工作组及联系方式" },
                { "id", "5b31fee17f8b9ad844f67827" }
            }, new Dictionary<string, string>() {
                { "name", "办理不动产权证指南" },
                { "id", "5b31feee7f8b9a1c46c81a88" }
            }, new Dictionary<string, string>() {
                { "name", "领取征收补偿款指南" },
                { "id", "5b31fef97f8b9ad844d98983" }
            } };


            // Set before the grid is built, so initialize skips Init after the constructor has run
            // it.
            hasInit = true;

            var headers = new List<ChannelModel>();
            var model = new ChannelModel();
            // Packs four channels into each ChannelModel: i % 4 == 0 starts a new row in slot 0,
            // and 1 to 3 fill slots 1 to 3 and set their Hidden flag. Example: the 15 channels
            // give rows for i = 0, 4, 8 and 12; the last row holds i = 12, 13 and 14, and its
            // Hidden3 keeps its default.
            for (int i = 0; i < channels.Count; i++)
            {
                var flag = i % 4;

                if (flag == 0)
                {
                    model = new ChannelModel();
                    model.Name = channels[i];
                    model.Icon = icons[i];
                    model.ChannelId = channelIds[i];
                    headers.Add(model);
                }
                else if (flag == 1)
                {
                    model.Name1 = channels[i];
                    model.Icon1 = icons[i];
                    model.ChannelId1 = channelIds[i];
                    model.Hidden1 = true;
                }
                else if (flag == 2)
                {
                    model.Name2 = channels[i];
                    model.Icon2 = icons[i];
                    model.ChannelId2 = channelIds[i];
                    model.Hidden2 = true;
                }
                else
                {
                    model.Name3 = channels[i];
                    model.Icon3 = icons[i];
                    model.ChannelId3 = channelIds[i];
                    model.Hidden3 = true;
                }
            }

            // A new collection, then a notification, so bindings pick up the rebuilt rows.
            HeaderChannels = new ObservableCollection<ChannelModel>(headers);

            RaisePropertyChanged("HeaderChannels");
        }

        public ObservableCollection<ChannelModel> HeaderChannels { get; set; }

        public ObservableCollection<HomeProjectInfoModel> Projects { get; set; }

        public ObservableRangeCollection<RelationModel> SolicitationDynamics { get; set; }

        /// <summary>
        /// Index of the channel row in view; ChannelCommand reads it to pick the row that was
        /// tapped.
        /// </summary>
        public int SelectedPosition
        {
            get { return _selectedPosition; }
            set { SetProperty(ref _selectedPosition, value); }
        }

        public int lvDynamicHeight
        {
            get
            {
                // An empty list gives 50. Example: 5 items at RowHeight 60 gives 5*60+50 = 350.
                if (SolicitationDynamics != null)
                {
                    _lvDynamicHeight = SolicitationDynamics.Count * RowHeight + 50;
                }
                return _lvDynamicHeight;
            }
            // The stored value is overwritten by the getter whenever SolicitationDynamics is
            // non-null.
            set { SetProperty(ref _lvDynamicHeight, value); }
        }

        /// <summary>
        /// Runs only when the value changes; out-of-range values are stored as 0. Example: with 3
        /// projects, setting 5 stores 0 and shows the first project. The new project's id goes into
        /// Global.SelectedProject, and only the feed is reloaded, without the dialog.
        /// </summary>
        public int ProjectSelectPosition
        {
            get { return _projectSelectPosition; }
            set
            {
                if (_projectSelectPosition != value)
                {
                    _projectSelectPosition = value;

                    if (_projectSelectPosition < 0 || _projectSelectPosition > Projects.Count - 1)
                        _projectSelectPosition = 0;

                    if (CurrentProjectName != null && Projects.Count > 0)
                    {
                        var current = Projects.ElementAt(_projectSelectPosition);

                        CurrentProjectName.Text = current.title;

                        Global.SelectedProject = current.id;

                        LoadData(false, true);
                    }
                }
            }
        }

        /// <summary>
        /// Debounces taps: a tap is accepted only when more than 2 time-stamp units have passed
        /// since the last accepted one, and rejected taps do not move oldStamp. Example: accepted
        /// at 100, a tap at 101.5 is dropped, a tap at 102.5 passes.
        /// </summary>
        private bool CheckClick()
        {
            var current = BaseHelper.GetTimeStamp();
            if (current - oldStamp > 2)
            {
                oldStamp = current;
                return true;
            }
            else
            {
                return false;
            }
        }

        private DelegateCommand<object> _channelCommand;

        /// <summary>
        /// 频道点击事件
        /// </summary>
        public DelegateCommand<object> ChannelCommand =>
        _channelCommand ?? (_channelCommand = new DelegateCommand<object>(async (x) =>
        {
            if (!CheckClick())
                return;

            // The parameter is the tapped slot in the row; values outside 0–3 are ignored.
            var item = x?.ToString();
            if (item == null)
                return;

            int index = int.Parse(item);

            if (index < 0 || index > 3)
                return;

            // The row comes from SelectedPosition and the slot from index; the channel name alone
            // decides the target page.
            var channels = HeaderChannels.ElementAt(SelectedPosition);

            var channelName = channels.GetChannelName(index);
            var channelId = channels.GetChannelId(index);

            // Some names go to their own pages; the rest either open a tab page from channelDict
            // or a single list using the cell's channel id. Only two channels pass check as true.
            switch (channelName)
            {
                case "项目概况":
                    GoToProject(channelName, 1);
                    break;
                case "补偿结果":
                    GoToContent(channelName, channelId, true);
                    break;
                case "签约结果":
                    GoToProject(channelName, 2);
                    break;
                case "房源信息":
                    GoToHouse(channelName);
                    break;
                case "民意征集":
                    GoToColl(channelName);
                    break;
                case "调查认定结果":

                    var childs = channelDict[channelName];

                    // Sub-channel ids and names come from the same list, so they stay in matching
                    // order for the tab page.
                    GoToContentTab(channelName, childs.Select(d => d["id"]), childs.Select(d => d["name"]), true);

                    break;
                case "在线调查":
                    GoToVote();
                    break;

                default:

                    if (channelDict.ContainsKey(channelName))
                    {
                        var childs1 = channelDict[channelName];

                        GoToContentTab(channelName, childs1.Select(d => d["id"]), childs1.Select(d => d["name"]));
                    }
                    else
                        GoToContent(channelName, channelId);
                    break;
            }
        }));

        /// <summary>
        /// 跳转到资料编辑页面
        /// </summary>
        public async void GoBind()
        {
            await NavigationService.NavigateAsync("ProfileEditPage");
        }

        /// <summary>
        /// Uses capitalised keys "Title", "ChannelId" and "Check", unlike GoToContentTab's
        /// lowercase keys; the spelling must match what the receiving page looks up.
        /// </summary>
        private async void GoToContent(string name, string channelId, bool check = false)
        {
            var parameters = new NavigationParameters();
            parameters.Add("Title", name);
            parameters.Add("ChannelId", channelId);
            parameters.Add("Check", check);
            await NavigationService.NavigateAsync("ListNomalPage", parameters);
        }
        /// <summary>
        /// 调查结果/认定结果
        /// </summary>
        private async void GoToContentTab(string name, IEnumerable<string> channelIds, IEnumerable<string> channelNames, bool check = false)
        {
            var parameters = new NavigationParameters();
            parameters.Add("title", name);
            parameters.Add("check", check);
            parameters.Add("channelIds", String.Join(",", channelIds));
            parameters.Add("channelNames", String.Join(",", channelNames));

            Global.CurrentCheck = check;
            Global.CurrentChannelNames = channelNames.ToArray();
            Global.CurrentChannelIds = channelIds.ToArray();

            if ("办理指南" == name)
            {
                parameters.Add("visibleHeaderCount", 1);

                Global.VisibleHeaderCount = 1;
            }
            else
            if ("公示公告" == name)
            {
                parameters.Add("visibleHeaderCount", 2);

                Global.VisibleHeaderCount = 2;
            }

            await NavigationService.NavigateAsync("ContentTabPage", parameters);
        }

        /// <summary>
        /// Opens the tab page with two fixed sub-channels; unlike GoToContentTab it sets neither
        /// the check flag nor the visible header count.
        /// </summary>
        private async void GoToAnnonce()
        {
            var param = new NavigationParameters();
            param.Add("title", "公示公告");
            param.Add("channelNames", "征收公告,评估公告");
            param.Add("channelIds", "5b07bc4a7f8b9a730eecc401,5b07bc577f8b9a820e985177");

            Global.CurrentChannelNames = new string[] { "征收公告,评估公告" };
            Global.CurrentChannelIds = new string[] { "5b07bc4a7f8b9a730eecc401,5b07bc577f8b9a820e985177" };

            await NavigationService.NavigateAsync("ContentTabPage", param);
        }
        /// <summary>
        /// 项目概况/签约结果
        /// </summary>
        private async void GoToProject(string name, int type)
        {
            var parameters = new NavigationParameters();
            switch (type)
            {
                case 1:
                    parameters.Add("Title", name);
                    await NavigationService.NavigateAsync("ProjectListPage", parameters);
                    break;
                case 2:
                    parameters.Add("Title", name);
                    await NavigationService.NavigateAsync("ProjectSignListPage", parameters);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 房源信息
        /// </summary>
        private async void GoToHouse(string name)
        {
            var parameters = new NavigationParameters();
            parameters.Add("Title", name);
            await NavigationService.NavigateAsync("HouseTabPage", parameters);
        }
        /// <summary>
        /// 民意征集
        /// </summary>
        /// <param name="name"></param>
        private async void GoToColl(string name)
        {

            await NavigationService.NavigateAsync("CollListPage");
        }
        /// <summary>
        /// 在线调查
        /// </summary>
        private async void GoToVote()
        {
            await NavigationService.NavigateAsync("VoteListPage");
        }

        private DelegateCommand<object> _itemsCommand;

        /// <summary>
        /// 动态列表点击
        /// </summary>
        public DelegateCommand<object> ItemsCommand =>
        _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async (x) =>
        {
            var item = x as RelationModel;

            if (item == null)
                return;

            if (string.IsNullOrEmpty(item.type))
                return;

            if ("1".Equals(item.type))
            {
                var parameters = new NavigationParameters();
                parameters.Add("HouseId", item.id);

                await NavigationService.NavigateAsync("HouseDetailPage", parameters);
            }
            else if ("2".Equals(item.type))
            {

                var parameters = new NavigationParameters();

                // The title comes from the item's channel id; an unknown id adds no "Title", and
                // only "ContentId" is sent.
                switch (item.channelId)
                {
                    case "5b07bbf27f8b9a1b0ec7cc19":
                        parameters.Add("Title", "政策法规");
                        break;
                    case "5b07bc077f8b9afd0dbdf2b9":
                        parameters.Add("Title", "补偿方案");
                        break;
                    case "5b07bc127f8b9a4d0ebe403f":
                        parameters.Add("Title", "公示公告");
                        break;
                    case "5b07bc727f8b9a6f0e9ead57":
                        parameters.Add("Title", "调查结果");
                        break;
                    case "5b07bc7f7f8b9a4e0e7948e4":
                        parameters.Add("Title", "评估结果");
                        break;
                    case "5b07bd457f8b9a3e0e84d43d":
                        parameters.Add("Title", "办事指南");
                        break;
                    case "5b1600ff7f8b9aaf1babfbc7":
                        parameters.Add("Title", "监督电话");
                        break;

                    default:
                        break;
                }

                parameters.Add("ContentId", item.id);

                await NavigationService.NavigateAsync("NormalDetailPage", parameters);
            }
            else if ("3".Equals(item.type))
            {
                var parameters = new NavigationParameters();
                parameters.Add("ProjectId", item.id);

                await NavigationService.NavigateAsync("ProjectDetailPage", parameters);
            }
            else if ("4".Equals(item.type))
            {
                var parameters = new NavigationParameters();
                parameters.Add("Title", "民意征集");
                parameters.Add("Id", item.id);

                await NavigationService.NavigateAsync("SolicitationDetailPage", parameters);
            }
        }));

        private DelegateCommand<object> _projectItemsCommand;

        /// <summary>
        /// 点击征收项目
        /// </summary>
        public DelegateCommand<object> ProjectItemsCommand =>
            _projectItemsCommand ?? (_projectItemsCommand = new DelegateCommand<object>(async (x) =>
            {
                // Example: with an empty Projects, the index is set to 0 and ElementAt(0) throws;
                // the empty catch swallows it, as it does any navigation failure, so the tap does
                // nothing.
                if (_projectSelectPosition < 0 || _projectSelectPosition > Projects.Count - 1)
                    _projectSelectPosition = 0;

                try
                {
                    var item = Projects.ElementAt(_projectSelectPosition);
                    if (item == null)
                        return;

                    var parameters = new NavigationParameters();
                    parameters.Add("ProjectId", item.id);

                    await NavigationService.NavigateAsync("ProjectDetailPage", parameters);
                }
                catch (Exception)
                {

                }


            }));

        private DelegateCommand _baseCommand;

        /// <summary>
        /// 办事指南-注册登录
        /// </summary>
        public DelegateCommand BaseCommand =>
            _baseCommand ?? (_baseCommand = new DelegateCommand(async () =>
            {
                var parameter = new NavigationParameters();
                parameter.Add("FromHome", true);
                await NavigationService.NavigateAsync("RegisterChoose", parameter);
            }));
    }
}
