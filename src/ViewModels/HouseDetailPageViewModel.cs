/*
 * Loads one housing project's details for a house id and building, and exposes them to the page as
 * bindable properties and collections. OnNavigatedTo reads HouseId and BuildId and starts
 * LoadData. Picking another building through BuildingSelected or ItemsCommand overwrites buildId
 * and calls LoadData again, so every reload is driven by those two fields. LoadData rebuilds the
 * building list and the attachment gallery, then passes the response to DealWithMoreUnit for the
 * unit list. DealWithRoom lays out unit headers in a Grid set from outside and fills Rooms row by
 * row, and the commands show the building picker, room alerts and a photo browser.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class HouseDetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only from the HouseId navigation parameter; when it is null or empty, OnNavigatedTo
        /// starts no load.
        /// </summary>
        private string id;
        /// <summary>
        /// Building sent with each request; it is set from navigation and replaced whenever the
        /// user picks another building.
        /// </summary>
        private string buildId;
        INavigationService navigationService;
        public bool IsShowPhoto = false;
        HouseInfoDetailModel _house;

        /// <summary>
        /// Grid assigned from outside; DealWithRoom does nothing while it is null, and clears and
        /// rebuilds its children, rows and columns on each run.
        /// </summary>
        public Grid gridRoom;

        public HouseDetailPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            this.navigationService = navigationService;

            Title = "房源信息";
            Units = new MvvmHelpers.ObservableRangeCollection<RoomModel>();
            BuildingModels = new MvvmHelpers.ObservableRangeCollection<BuildingModel>();
            Rooms = new System.Collections.ObjectModel.ObservableCollection<RoomInfoModelT>();
            Attachs = new System.Collections.ObjectModel.ObservableCollection<SiteAttachModel>();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // TryGetValue leaves id null when the key is absent, which the check below treats as
            // nothing to load.
            parameters.TryGetValue("HouseId", out id);
            parameters.TryGetValue("BuildId", out buildId);

            if (!string.IsNullOrEmpty(id))
            {
                LoadData();
            }
        }

        public HouseInfoDetailModel House
        {
            set { SetProperty(ref _house, value); }
            get { return _house; }
        }

        ResultHouseInfoModel result;
        /// <summary>
        /// Both maps are emptied at the start of each grid rebuild in DealWithRoom.
        /// </summary>
        Dictionary<string, int> currentRoomMap = new Dictionary<string, int>();
        Dictionary<string, int> currentUnitMap = new Dictionary<string, int>();


        /// <summary>
        /// Runs as async void, so callers continue before the data arrives, and failures are
        /// handled only by the catch below.
        /// </summary>
        private async void LoadData()
        {
                // The loading dialog is hidden right after the request returns and again in the
                // catch, so it closes on both success and failure.
                var loading = UserDialogs.Instance.Loading();
                try
                {
                result = await WebApiHelper.GETHouseInfoDetail(id, buildId);

                loading.Hide();

                    // A null response leaves all earlier data in place.
                    if (result != null)
                    {

                    House = result.ProjectInfo;

                    // Buildings and attachments are cleared before refilling, so a reload after a
                    // building change replaces them rather than appending.
                    BuildingModels.Clear();
                    Attachs.Clear();

                    if (result.HouseBuilding != null && result.HouseBuilding.Count > 0)
                    {
                        var buildDicts = result.BuildDicts;

                        foreach (var buildingNo in result.HouseBuilding)
                        {
                            var building = new BuildingModel { name = buildingNo };

                            // Floor and unit counts come from BuildDicts only when it has an entry
                            // for this building name; otherwise they keep their defaults.
                            if(buildDicts != null && buildDicts.ContainsKey(buildingNo))
                            {
                                building.floorcount = buildDicts[buildingNo].floorcount;
                                building.unitcount = buildDicts[buildingNo].unitcount;
                            }
                            BuildingModels.Add(building);
                        }

                        // The current building is picked from the response only when none is set
                        // yet, by matching its name to result.BuildId; later switches set it in
                        // ItemsCommand instead.
                        if (BuildingModels !=null && BuildingModels.Count > 0 && _currentBuilding == null)
                        {
                            var current = BuildingModels.Where(b => b.name != null && b.name.Equals(result.BuildId)).FirstOrDefault();
                            if (current != null)
                            {
                                _currentBuilding = current;
                            }
                        }

                    }


                    // The project thumbnail is added first, so when present it is index 0 of the
                    // gallery, ahead of the returned attachments.
                    if (result.ProjectInfo != null && !string.IsNullOrEmpty(result.ProjectInfo.room_thumb))
                    {
                        var attachT = new SiteAttachModel { download_url = result.ProjectInfo.room_thumb };
                        Attachs.Add(attachT);
                    }


                    

                    if (result.Attachs != null && result.Attachs.Count > 0)
                    {
                        foreach (var item in result.Attachs)
                        {
                            Attachs.Add(item);
                        }
                    }




                    // Raised explicitly because the collection properties themselves are never
                    // replaced, and _currentBuilding may have been set through its field without a
                    // notification.
                    RaisePropertyChanged("House");
                    RaisePropertyChanged("CurrentBuilding");
                    RaisePropertyChanged("BuildingModels");
                    RaisePropertyChanged("Attachs");


                    // Runs only for a non-null response, after the buildings and attachments are
                    // in place.
                    DealWithMoreUnit(result);
                    }

                }
                catch (Exception e)
                {
                    loading.Hide();
                    var msg = e.Message;
                    // Falls back to a fixed message when the exception carries none.
                    if (string.IsNullOrEmpty(msg)) msg = "数据获取失败，请返回重试";
                    UserDialogs.Instance.Toast(msg);
                }
        }

        

        public MvvmHelpers.ObservableRangeCollection<RoomModel> Units { get; set; }
        public MvvmHelpers.ObservableRangeCollection<BuildingModel> BuildingModels { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<RoomInfoModelT> Rooms { get; set; }

        string _buildingSelected;
        public string BuildingSelected
        {
            set
            {
                // Only a real change reloads; setting the same value again does nothing.
                if (_buildingSelected != value)
                {
                    _buildingSelected = value;

                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BuildingSelected"));

                    // The chosen value becomes the building for the next request, which LoadData
                    // then fetches.
                    buildId = _buildingSelected;

                    LoadData();

                }
            }
            get
            {
                return _buildingSelected;
            }
        }



        bool _isMoreUnits;
        public bool IsMoreUnits
        {
            set { SetProperty(ref _isMoreUnits, value); }
            get { return _isMoreUnits; }
        }

        bool _showBuildings;
        public bool ShowBuildings
        {
            set { SetProperty(ref _showBuildings, value); }
            get { return _showBuildings; }
        }

        /// <summary>
        /// Shows the list-style layout. It clears the previous building's rows, exits when
        /// result.Units is null, yet it then copies result.Rooms, not Units, into the Units
        /// collection.
        /// </summary>
        private void DealWithMoreUnit(ResultHouseInfoModel result)
        {
            IsMoreUnits = true;

            Units.Clear();

            if (result == null || result.Units == null) return;

            var temp = result.Rooms;
            if (temp != null && temp.Count > 0)
            {
                Units.AddRange(temp);
            }
            RaisePropertyChanged("Units");
        }

        private void DealWithRoom(ResultHouseInfoModel result)
        {
            // The grid layout is marked active before any checks, so the flag changes even when
            // nothing is drawn.
            IsMoreUnits = false;

            if (gridRoom == null || result == null)
                return;



            // With no units there are no headers and no column share to compute, so the grid is
            // left as it was.
            if (result.Units == null || result.Units.Count == 0)
                return;

            currentRoomMap.Clear();
            currentUnitMap.Clear();

            gridRoom.Children.Clear();
            gridRoom.ColumnDefinitions.Clear();
            gridRoom.RowDefinitions.Clear();

            try
            {
                // Six equal columns; each unit header spans an equal share of them.
                gridRoom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridRoom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridRoom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridRoom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridRoom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridRoom.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });


                // Row 0 holds the unit headers at a fixed height of 40.
                gridRoom.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var columnCount = 0;
                //第一行
                for (var iUnit = 0; iUnit < result.Units.Count; iUnit++)
                {
                    var unit = result.Units.ElementAt(iUnit);

                    var strTemp = unit.name.ToString();



                    var label = new Label { Text = strTemp, TextColor = Color.Black, FontSize = 16, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
                    label.BackgroundColor = Color.FromHex("#efecc9");
                    label.Margin = new Thickness(0);


                    // Columns per unit is 6 divided by the unit count, using integer division: 2
                    // units give 3 columns each, 3 units give 2, and 4 units give 1 and leave two
                    // columns empty. Header iUnit starts at column iUnit * columnCount, so with 3
                    // units the headers start at columns 0, 2 and 4.
                    columnCount = 6 / result.Units.Count;

                    gridRoom.Children.Add(label, (iUnit) * columnCount, 0);
                    Grid.SetColumnSpan(label, columnCount);
                }

                //计算楼层数（行数）
                var rowCount = 0;

                foreach (var item in result.Rooms)
                {
                    var roomInfos = item.roomLists;
                    if (roomInfos != null && roomInfos.Count > 0)
                    {
                        // The rows a unit needs are its room count divided by columnCount, rounded
                        // up: 7 rooms with 3 columns give 7 / 3 = 2, plus 1 for the remainder, so
                        // 3 rows. rowCount keeps the largest value over all units.
                        var tempT = roomInfos.Count % columnCount > 0 ? 1 : 0;
                        var current = roomInfos.Count / columnCount + tempT;
                        if (current > rowCount)
                            rowCount = current;
                    }
                }


                for (var iFloor = 0; iFloor < rowCount; iFloor++)
                {


                    // Rooms is filled floor by floor, and within a floor in the order of
                    // result.Rooms, so each floor adds one entry per unit.
                    for (var iUnit = 0; iUnit < result.Rooms.Count; iUnit++)
                    {
                        var roomInfos = result.Rooms.ElementAt(iUnit).roomLists;

                        RoomInfoModelT roomInfo = null;

                        if (roomInfos != null && roomInfos.Count > 0)
                        {
                            for (var j = 0; j < columnCount; j++)
                            {
                                // Index iFloor * columnCount + j exists only when the count is at
                                // least one more than it; otherwise a blank RoomInfoModelT fills
                                // the slot.
                                if (roomInfos.Count >= iFloor * columnCount + j + 1)
                                {
                                    roomInfo = roomInfos.ElementAt(iFloor * columnCount + j);
                                }
                                else
                                {
                                    roomInfo = new RoomInfoModelT();
                                }
                            }
                        }
                        else
                        {
                            // A unit with no room list still adds a blank entry per floor, so
                            // positions line up with the other units.
                            roomInfo = new RoomInfoModelT();
                        }
                        Rooms.Add(roomInfo);


                    }
                }

                RaisePropertyChanged("Rooms");
            }
            catch (Exception e)
            {
                var msg = e.Message;
                if (string.IsNullOrEmpty(msg)) msg = "选房结果加载失败";
                UserDialogs.Instance.Toast(msg);
            }

        }


        DelegateCommand<object> _showBuildingsCommand;
        /// <summary>
        /// Opens the building picker; the command argument is ignored.
        /// </summary>
        public DelegateCommand<object> ShowBuildingsCommand =>
            _showBuildingsCommand ?? (_showBuildingsCommand = new DelegateCommand<object>(async (x) =>
            {
                ShowBuildings = true;
            }));


        DelegateCommand<object> _unShowBuildingsCommand;
        public DelegateCommand<object> UnShowBuildingsCommand =>
            _unShowBuildingsCommand ?? (_unShowBuildingsCommand = new DelegateCommand<object>(async (x) =>
            {
                ShowBuildings = false;
            }));


        BuildingModel _currentBuilding;
        public BuildingModel CurrentBuilding
        {
            set { SetProperty(ref _currentBuilding, value); }
            get { return _currentBuilding; }
        }


        DelegateCommand<object> _itemsCommand;
        public DelegateCommand<object> ItemsCommand =>
            _itemsCommand ?? (_itemsCommand = new DelegateCommand<object>(async (x) =>
            {
                // Anything other than a BuildingModel is ignored, and the picker stays open in
                // that case.
                var item = x as BuildingModel;
                if (item == null) return;

                ShowBuildings = false;

                // Tapping the building already shown only closes the picker; a different name
                // becomes buildId and triggers a reload.
                if (item.name != null && _currentBuilding != null && item.name.Equals(_currentBuilding.name))
                    return;
                // Set through the field, so the change is announced by the explicit
                // RaisePropertyChanged below.
                _currentBuilding = item;

                this.buildId = item.name;
                RaisePropertyChanged("CurrentBuilding");


                LoadData();

            }));



        DelegateCommand<object> _roomTapCommand;
        public DelegateCommand<object> RoomTapCommand =>
            _roomTapCommand ?? (_roomTapCommand = new DelegateCommand<object>((x) =>
            {

                var item = x as RoomInfoModelT;

                if (item == null) return;

                // The alert uses the room label as its title and shows the room number and whether
                // it is selected; the owner line is added only for selected rooms.
                var config = new AlertConfig();
                config.Title = item.RoomStr;
                var msg = $"房号：{item.room_no}\n已选择：" + (item.Selected ? "是" : "否");
                if(item.Selected)
                    msg+= $"\n选择人：{item.OwnerStr}";


                config.Message = msg;
                config.OkText = "确定";

                UserDialogs.Instance.Alert(config);

            }));


        public EventHandler<PreviewImageEventArgs> PreviewImageEventHandler;

        DelegateCommand<object> _attachsCommand;
        public DelegateCommand<object> AttachsCommand =>
            _attachsCommand ?? (_attachsCommand = new DelegateCommand<object>((x) =>
            {
                var item = x as SiteAttachModel;
                if (item == null) return;

                // The index in Attachs matches the position in photos, because photos is projected
                // from the same collection in the same order, so the browser opens on the tapped
                // image.
                var index = Attachs.IndexOf(item);

                var photos = Attachs.Select(c => new Stormlion.PhotoBrowser.Photo { URL = c.download_url, Title = c.real_name }).ToList();

                // The browser is created and shown on the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var pb = new Stormlion.PhotoBrowser.PhotoBrowser
                    {
                         Photos = photos,

                         StartIndex = index,  // allows the PhotoBrowser to start 
                                              // on any of the photos in the set
                         ActionButtonPressed = (int i) => {
                             // The action button closes the browser whatever index it reports.
                             Stormlion.PhotoBrowser.PhotoBrowser.Close();
                         },
                    };
                    pb.Show();
                });
            }));
        public System.Collections.ObjectModel.ObservableCollection<SiteAttachModel> Attachs { get; set; }
    }


    /// <summary>
    /// Carries a list of image addresses and the index to start from for an image preview.
    /// </summary>
    public class PreviewImageEventArgs : EventArgs
    {

        public List<string> Images { get; set; }
        public int Index { get; set; }
    }
}
