/*
 * Describes one vote with a link and start and end times, formatted for display with Chinese
 * start-time and end-time labels.
 */
using Prism.Mvvm;
using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    public class InteractionVoteModel : BindableBase
    {
        public string id { get; set; }
        public string name { get; set; }
        public string link_url { get; set; }

        public long startdate { get; set; }

        private string _startDateStr;
        /// <summary>
        /// Every read rebuilds this from startdate as the label plus a "yyyy-MM-dd HH:mm" date.
        /// EndDateStr does the same with overdate.
        /// </summary>
        public string StartDateStr { get { _startDateStr = Helper.BaseHelper.Ten2Date(startdate).ToString("yyyy-MM-dd HH:mm"); return string.Format("开始时间：{0}",_startDateStr); } set { SetProperty(ref _startDateStr, value); } }

        public long overdate { get; set; }

        private string _endDateStr;
        public string EndDateStr { get { _endDateStr = Helper.BaseHelper.Ten2Date(overdate).ToString("yyyy-MM-dd HH:mm"); return string.Format("结束时间：{0}", _endDateStr); } set { SetProperty(ref _endDateStr, value); } }
    }
}
