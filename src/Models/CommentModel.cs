/*
 * Holds one comment and its reply, with bindable display strings that format create_date and
 * reply_date through Helper.BaseHelper.Ten2Date as "yyyy-MM-dd HH:mm".
 */
using System.Collections.Generic;
using Prism.Mvvm;
using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    public class CommentModel:BindableBase
    {
        public string id { get; set; }
        public string title { get; set; }
        public string body { get; set; }
        public List<string> channel { get; set; }
        public long create_date { get; set; }
        public string reply_content { get; set; }
        public long reply_date { get; set; }
        public string reply_name { get; set; }

        private string _createDateStr;
        /// <summary>
        /// Each read rebuilds the text from create_date, so a value given to the setter only raises
        /// change notification and is replaced on the next read. ReplyDateStr behaves the same way.
        /// </summary>
        public string CreateDateStr { get { _createDateStr = Helper.BaseHelper.Ten2Date(create_date).ToString("yyyy-MM-dd HH:mm"); return _createDateStr; } set { SetProperty(ref _createDateStr, value); } }

        private string _replyDateStr;
        public string ReplyDateStr { get { _replyDateStr = Helper.BaseHelper.Ten2Date(reply_date).ToString("yyyy-MM-dd HH:mm"); return _replyDateStr; } set { SetProperty(ref _replyDateStr, value); } }
    }
}
