/*
 * Groups the rooms of one unit and offers display strings for the unit number and the per-floor
 * count. It also provides a command that shows a room's details in an alert.
 */
using System.Collections.Generic;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class RoomModel: BindableBase
    {
        public string unit_no { get; set; }
        public int floors { get; set; }
        public List<RoomInfoModelT> roomLists { get; set; }

        private string _unitNoStr;
        /// <summary>
        /// An empty or null unit_no leaves the stored value in place, so text assigned through the
        /// setter survives.
        /// </summary>
        public string UnitNoStr { get { if (!string.IsNullOrEmpty(unit_no)) { _unitNoStr = unit_no; } return _unitNoStr; } set { SetProperty(ref _unitNoStr, value); } }

        private string _countPerFloorStr;
        /// <summary>
        /// Labels the floors value as the number of households per floor.
        /// </summary>
        public string CountPerFloorStr { get { _countPerFloorStr = string.Format("每层户数:{0}", floors); return _countPerFloorStr; } set { SetProperty(ref _countPerFloorStr, value); } }

        private DelegateCommand<object> _roomCommand;
        /// <summary>
        /// Created on first access and reused afterwards. It expects a RoomInfoModelT parameter,
        /// titles the alert with its room_no, and shows RoomMessage with a confirm button.
        /// </summary>
        public DelegateCommand<object> RoomCommand => _roomCommand ?? (_roomCommand = new DelegateCommand<object>(async (x) =>
        {
            var item = x as RoomInfoModelT;
            var config = new AlertConfig()
            {
                Title = string.Format("{0}室", item.room_no),
                Message = item.RoomMessage(),
                OkText = "确定"
            };
            UserDialogs.Instance.Alert(config);
        }));
    }
}
