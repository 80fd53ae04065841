/*
 * One page of housing project entries with its paging details. Each entry falls back to a default
 * thumbnail and formats its confirm_date for display on every read.
 */
using System.Collections.Generic;

namespace QuaviTix.Models
{
    public class ResultHouseInfosModel 
    {
        public List<HouseInfoModelT> HouseInfos { get; set; }
        public PageList Page { get; set; }
    }

    public class HouseInfoModelT : Prism.Mvvm.BindableBase
    {
        public string id { get; set; }
        public string link_url { get; set; }
        string _thumb_name;
        /// <summary>
        /// A null or empty thumb_name becomes "ic_thumb_def.png" and is kept for later reads.
        /// </summary>
        public string thumb_name
        {
            get
            {
                if (string.IsNullOrEmpty(_thumb_name))
                    _thumb_name = "ic_thumb_def.png";
                return _thumb_name;
            }
            set { SetProperty(ref _thumb_name, value); }
        }
        public string name { get; set; }
        public long confirm_date { get; set; }

        private string _dateSimpleStr;
        public string DateSimpleStr
        {
            get
            {
                // Recomputed on every read from confirm_date through BaseHelper.Ten2Date, so a
                // value set through the setter is never returned.
                var dt = QuaviTix.Helper.BaseHelper.Ten2Date(confirm_date);
                var s = dt.ToString("yyyy-MM-dd HH:mm");
                return s;
            }
            set { SetProperty(ref _dateSimpleStr, value); }
        }
    }

    
}
