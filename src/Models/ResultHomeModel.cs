/*
 * The home screen payload: project summaries, related content entries, a channel lookup dictionary
 * and two flags. RelationModel turns its raw fields into display values. It gives a default
 * thumbnail when none is set and formats a time parsed from a textual release_date.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class ResultHomeModel 
    {
        public List<HomeProjectInfoModel> Project { get; set; }
        public List<RelationModel> Contents { get; set; }
        public Dictionary<string,string> ChannelDicts  { get; set; }
        public bool IsColl { get; set; }
        public bool IsVote { get; set; }

    }

    /// <summary>
    /// All the summary figures here are kept as strings, exactly as received.
    /// </summary>
    public class HomeProjectInfoModel : BindableBase
    {
        public string id { get; set; }
        public string title { get; set; }
        public string total_residents { get; set; }
        public string coll_residential { get; set; }
        public string coll_non_residential { get; set; }
        public string total_area { get; set; }
        public string land_area { get; set; }
        public string investment { get; set; }
        public bool current { get; set; }

    }
    public class RelationModel : BindableBase
    {
        public string id { get; set; }
        string _thumb_name;
        /// <summary>
        /// A null or empty thumb_name is replaced by "ic_thumb_def.png" and stored; this is the
        /// same rule HouseInfoModel.thumb_name follows.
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
        public string title { get; set; }
        public string channelId { get; set; }
        public string release_date { get; set; }
        public string type { get; set; }


        private string _channelStr;
        /// <summary>
        /// Unlike the other derived strings, ChannelStr is a plain stored value that stays null
        /// until something assigns it.
        /// </summary>
        public string ChannelStr
        {
            get
            {
                return _channelStr;
            }
            set { SetProperty(ref _channelStr, value); }
        }
        private string _dateStr;
        public string DateStr
        {
            get
            {
                // release_date arrives as text. If it is null, empty or not numeric, long.Parse
                // throws, the catch swallows the error and s stays 0, so Ten2Date receives 0 and
                // the binding does not fail.
                long s = 0;
                try
                {
                    s = long.Parse(release_date);
                }
                catch { }
                var dt = Helper.BaseHelper.Ten2Date(s);
                var str = dt.ToString("yyyy-MM-dd HH:mm");
                return str;
            }
            set { SetProperty(ref _dateStr, value); }
        }
    }
}
