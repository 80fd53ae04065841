/*
 * Describes one room. It derives bindable strings and a selected flag from its raw fields and
 * builds a multi-line summary used by dialogs.
 */
using System.Collections.Generic;
using System.Text;
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class RoomInfoModelT: BindableBase
    {
        public string id { get; set; }
        public string building_no { get; set; }
        public string type { get; set; }
        public int room_no { get; set; }
        public int count { get; set; }
        public string room_size { get; set; }
        public string storage_no { get; set; }
        public string storage_size { get; set; }
        public string parking_no { get; set; }
        /// <summary>
        /// Holds owner names as a public field rather than a property. OwnerStr reads it.
        /// </summary>
        public List<string> onwer;
        private bool _selected;
        /// <summary>
        /// True whenever count is above zero. A value set through the setter is replaced on the
        /// next read.
        /// </summary>
        public bool Selected { get { _selected = count > 0; return _selected; } set { SetProperty(ref _selected, value); } }

        private string _roomStr;
        public string RoomStr { get { _roomStr = room_no.ToString(); return _roomStr; } set { SetProperty(ref _roomStr, value); } }

        private string _ownerStr;
        /// <summary>
        /// Joins the owners with commas, so two names give "a,b". A null list gives an empty
        /// string.
        /// </summary>
        public string OwnerStr { get { _ownerStr = onwer == null ? "" : string.Join(",", onwer); return _ownerStr; } set { SetProperty(ref _ownerStr, value); } }

        public string RoomMessage()
        {
            var sb = new StringBuilder();
            // Each line is a Chinese label and its value. Sizes get a square-metre suffix only
            // when they are non-empty. storage_no and parking_no are appended as they are and add
            // nothing when null.
            sb.Append("选房人：").Append(OwnerStr??"")
                .Append("\n房型：").Append(type??"")                
                .Append("\n房屋面积：").Append(string.IsNullOrEmpty(room_size) ? "" : room_size + "平方米")
                .Append("\n储藏室号：").Append(storage_no)
                .Append("\n储藏室面积：").Append(string.IsNullOrEmpty(storage_size) ? "" : storage_size + "平方米")
                .Append("\n车位：").Append(parking_no);
            return sb.ToString();
        }
    }
}
