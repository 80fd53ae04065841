/*
 * Holds a single feedback with its reply. The nullable create_date and reply_date are formatted
 * for display, with fallbacks when they are absent.
 */
using Prism.Mvvm;
using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    public class ResultFeedbackModel : BindableBase
    {
        public string id { get; set; }
        public string title { get; set; }
        public string body { get; set; }
        public string replu_name { get; set; }
        public string reply_content { get; set; }
        public long? create_date { get; set; }
        public int? reply_date { get; set; }

        private string _dateStr;
        /// <summary>
        /// A missing create_date gives the label followed by an unknown marker instead of a date.
        /// </summary>
        public string DateStr { get { if (create_date.HasValue) { return string.Format("反馈时间：{0}", Helper.BaseHelper.Ten2Date(create_date.Value).ToString("yyyy-MM-dd HH:mm")); } else return "反馈时间：未知"; } set { SetProperty(ref _dateStr, value); } }

        private string _replyDateStr;

        public string ReplyDateStr
        {
            get
            {
                // When reply_date is set, the field is refreshed and returned. When it is not, the
                // getter returns whatever the setter or an earlier read last stored, which is null
                // at first.
                if (reply_date.HasValue)
                {
                    _replyDateStr = Helper.BaseHelper.Ten2Date(reply_date.Value).ToString("yyyy-MM-dd HH:mm");
                    return _replyDateStr;
                }
                else
                    return _replyDateStr;
            }
            set { SetProperty(ref _replyDateStr, value); }
        }
    }
}
