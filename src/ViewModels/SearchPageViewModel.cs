/*
 * Runs a paged search over two kinds of result: keyword matches shown as ContentModel items, and
 * project overviews shown as ProjectSearchModel items. The Types picker chooses between them.
 * SearchCommand, the refresh commands and the item-appearing commands all set Page and call
 * LoadData, which fetches one page through WebApiHelper and either replaces or appends to the list
 * of the current type. A change of selection takes effect only on the next load, which then clears
 * both lists and swaps which one is visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Acr.UserDialogs;
using MvvmHelpers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Behaviors;
using Prism.Navigation;
using System.Linq;
using QuaviTix.Helper;
using QuaviTix.Models;

namespace QuaviTix.ViewModels
{
    public class SearchPageViewModel : ViewModelBase
    {
        private string _keyWord;
        private bool _noneData;
		private bool _showContentList;
		private bool _showProjectList;
        private ObservableCollection<TypeSearchModel> _types;
        private TypeSearchModel _typeSelected;
		private DelegateCommand<object> _searchCommand;
		/// <summary>
		/// 1-based page number passed to the search API; the appearing commands derive it from a
		/// page size of 20.
		/// </summary>
		public int Page { get; set; } = 1;
		/// <summary>
		/// Type whose results the lists hold; it starts at 0, matching neither type, so the first
		/// LoadData always takes its reset path.
		/// </summary>
		private int currentType;
        public SearchPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            Items = new ObservableRangeCollection<ContentModel>();
            ItemsP = new ObservableRangeCollection<ProjectSearchModel>();

            // The two search types are built into the field rather than through the setter, so
            // change notifications are raised by hand below; the keyword type (1) starts selected
            // with its list visible.
            _types = new ObservableCollection<TypeSearchModel>();
            var k = new TypeSearchModel { type = 1, name = "关键字" };
                var p = new TypeSearchModel { type = 2, name = "项目概况" };
                _types.Add(k);
                _types.Add(p);
                _typeSelected = k;
				ChangeListView(true, false);
                RaisePropertyChanged("Types");
                RaisePropertyChanged("TypeSelected");             
        }

        public string KeyWord
        {
            set { SetProperty(ref _keyWord, value); }
            get { return _keyWord; }
        }

        public bool NoneData
        {
            get
            {
                // Computed on every read from the list of the current type, so the stored field
                // only keeps the last answer; e.g. a keyword search returning nothing leaves
                // Items.Count at 0 and this yields true. Before any search currentType is 0 and
                // the project list is checked.
                if (currentType == 1)
                {
                    if (Items != null && Items.Count != 0)
                        _noneData = false;
                    else
                        _noneData = true;
                }
                else
                {
                    if (ItemsP != null && ItemsP.Count != 0)
                        _noneData = false;
                    else
                        _noneData = true;
                }
                return _noneData;
            }
            set { SetProperty(ref _noneData, value); }
        }
        
        public bool ShowContentList
		{
			get => _showContentList;
			set => SetProperty(ref _showContentList, value);
		}

		public bool ShowProjectList
		{
			get => _showProjectList;
			set => SetProperty(ref _showProjectList, value);
		}

		private void ChangeListView(bool isContent, bool isProject)
		{
			ShowContentList = isContent;
			ShowProjectList = isProject;		
		}

		public ObservableCollection<TypeSearchModel> Types
        {
            get { return _types; }
            set { SetProperty(ref _types, value); }
        }

        public TypeSearchModel TypeSelected
        {
            get { return _typeSelected; }
            set { SetProperty(ref _typeSelected, value); }
        }

        public DelegateCommand<object> SearchCommand => _searchCommand ?? (_searchCommand = new DelegateCommand<object>((x) =>
		{
			// An empty keyword stops here with a toast and sends no request; a valid search always
			// restarts at page 1.
			if (string.IsNullOrEmpty( _keyWord))
            {
                UserDialogs.Instance.Toast("请输入关键字");
                return;
            }

			Page = 1;
			LoadData();
        }));

        private bool _isRefreshing = false;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }



        private async void LoadData()
        {
            IsRefreshing = true;

            // Switching the picker between searches resets paging and empties both lists, then
            // shows only the list of the new type.
            if (currentType != TypeSelected.type)
            {
                Page = 1;
                currentType = TypeSelected.type;
                Items.Clear();
                ItemsP.Clear();
				ChangeListView(currentType == 1, currentType == 2);
            }

            try
            {
                var result = await WebApiHelper.GETSearchList(currentType, _keyWord, Page);
                if (result != null)
                {
					if (currentType == 1)
					{
						// Page 1 replaces the list, later pages append to it.
						if (Page == 1)
						{
							Items.Clear();
						}
						var temp = result.Contents;
						if (temp != null)
						{
							foreach(var content in temp)
							{
								// Maps each channel key of an item to its name in result.Channels,
								// using an empty string for keys not found; e.g. keys [a, b] where
								// only a maps to "News" give "News,".
								content.ChannelStr = string.Join(",", content.channel.Select(x=> result.Channels.ContainsKey(x) ? result.Channels[x] : ""));
							}
						}
						if (temp != null)
						{
							Items.AddRange(temp, NotifyCollectionChangedAction.Add);
						}

						RaisePropertyChanged("Items");
					}
					else
					{
						if (Page == 1)
						{
							ItemsP.Clear();
						}
						var temp = result.Projects;
						if (temp != null)
						{
							ItemsP.AddRange(temp, NotifyCollectionChangedAction.Add);
						}

						RaisePropertyChanged("ItemsP");
					}
                }
			}
			catch (Exception e)
			{
				// A failure shows the exception text and leaves both lists as they were.
				UserDialogs.Instance.Toast(e.Message ?? "操作失败");
			}
			finally
			{
				// Runs after success or failure, so the refreshing flag always clears and NoneData
				// is re-evaluated.
				IsRefreshing = false;
				RaisePropertyChanged("NoneData");			
			}
		}

        public ObservableRangeCollection<ContentModel> Items { get; set; }
        private DelegateCommand<object> _itemsCommand;
        /// <summary>
        /// Opens the content detail page for a tapped ContentModel, passing this page's Title and
        /// the item's _id; any other argument is ignored.
        /// </summary>
        public DelegateCommand<object> ItemsCommand => _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async (x) =>
        {
            if (!(x is ContentModel item)) return;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("Title", Title);
            parameters.Add("ContentId", item._id);
            await NavigationService.NavigateAsync("NormalDetailPage", parameters);//此种传值方式，键值对自动封装
        }));
        private DelegateCommand<object> _doRefreshCommand;
        public DelegateCommand<object> DoRefreshCommand => _doRefreshCommand ?? (_doRefreshCommand = new DelegateCommand<object>((x) =>
        {
            // Reloads page 1 only while IsRefreshing is already true, so it acts on a refresh the
            // view has started; LoadData clears the flag when done.
            if (IsRefreshing)
            {
				Page = 1;
				LoadData();
			}
        }));

        private DelegateCommand<object> _itemAppearingCommand;
        public DelegateCommand<object> ItemAppearingCommand => _itemAppearingCommand ?? (_itemAppearingCommand = new DelegateCommand<object>((x) =>
		{
			// Loads the next page when the last item of a full list appears: with 40 items and the
			// 40th appearing, 40 % 20 is 0 and Page becomes 40 / 20 + 1 = 3. A count that is not a
			// multiple of 20 means the last page came back short, so no more pages are requested.
			if (!IsRefreshing)
			{
				var item = x as ContentModel;
				if (Items != null && Items.Count != 0)
				{
					if (Items.Count % 20 == 0)
					{
						var last = Items.ElementAt(Items.Count - 1);
						if (last.Equals(item))
						{
							Page = Items.Count / 20 + 1;
							LoadData();
						}
					}
				}
			}
        }));


        //项目概况
        public ObservableRangeCollection<ProjectSearchModel> ItemsP { get; set; }

        private DelegateCommand<object> _itemsPCommand;
        public DelegateCommand<object> ItemsPCommand => _itemsPCommand ?? (_itemsPCommand = new DelegateCommand<object>(async (x) =>
        {
            // Opens the project detail page with the project's id; arguments that are not
            // ProjectSearchModel are ignored.
            if (!(x is ProjectSearchModel item)) return;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("ProjectId", item.id);
            await NavigationService.NavigateAsync("ProjectDetailPage", parameters);//此种传值方式，键值对自动封装
        }));
        private DelegateCommand<object> _doRefreshPCommand;
        public DelegateCommand<object> DoRefreshPCommand => _doRefreshPCommand ?? (_doRefreshPCommand = new DelegateCommand<object>((x) =>
        {
            if (IsRefreshing)
            {
				Page = 1;
				LoadData();
			}
        }));

        private DelegateCommand<object> _itemAppearingPCommand;
        public DelegateCommand<object> ItemAppearingPCommand => _itemAppearingPCommand ?? (_itemAppearingPCommand = new DelegateCommand<object>((x) =>
		{
			// Same paging rule as ItemAppearingCommand, applied to the project list.
			if (!IsRefreshing)
			{
				var item = x as ProjectSearchModel;
				if (ItemsP != null && ItemsP.Count != 0)
				{
					if (ItemsP.Count % 20 == 0)
					{
						var last = ItemsP.ElementAt(ItemsP.Count - 1);
						if (last.Equals(item))
						{
							Page = ItemsP.Count / 20 + 1;
							LoadData();
						}
					}
				}
			}
        }));

    }
}
