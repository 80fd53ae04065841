/*
 * Maps a comment on a content item, with its creator, its confirmer and an optional reply. It
 * derives bindable display text from these: the commented content's title and formatted creation
 * and reply times. Each derived getter recomputes from the raw fields on every read, so a value
 * set through a setter lasts only until the next read.
 */
using QuaviTix.Helper;
using Prism.Mvvm;
using System.Collections.Generic;

namespace QuaviTix.Models
{
    public class ContentCommentModel: BindableBase
    {
        public string _id { get; set; }
        public List<string> channel { get; set; }
        public string body { get; set; }
        public string client_ip { get; set; }
        public long confirm_date { get; set; }
        public Confirmer confirmer { get; set; }
        public ContentM content { get; set; }
        public long create_date { get; set; }
        public Creator creator { get; set; }
        public string geolocation { get; set; }
        public bool removed { get; set; }
        public string site_id { get; set; }
        public bool status { get; set; }
        public int upvote { get; set; }
        public int votes { get; set; }
        public string content_id { get; set; }
        public string reply_content { get; set; }
        public long reply_date { get; set; }
        public string reply_name { get; set; }

        private string _contentTitle;
        /// <summary>
        /// When content is null the getter returns the last stored value, so a title set through
        /// the setter survives only while no content object is attached.
        /// </summary>
        public string ContentTitle { get
            {
                if (content != null)
                    _contentTitle = content.title;
                return _contentTitle;
            } set { SetProperty(ref _contentTitle, value); } }


        private string _createDateStr;
        public string CreateDateStr
        {
            get
            {
                // BaseHelper.Ten2Date turns the numeric create_date into a DateTime, which is then
                // shown as a 24-hour time to the minute.
                var dt = BaseHelper.Ten2Date(create_date);
                _createDateStr = dt.ToString("yyyy-MM-dd HH:mm");
                return _createDateStr;
            }
            set { SetProperty(ref _createDateStr, value); }
        }

        private string _replyDateStr;
        public string ReplyDateStr
        {
            get
            {
                // A reply_date of 0 means there is no reply. The getter then returns null and
                // leaves the cached string untouched, so bound views show nothing.
                if (reply_date == 0) return null;
                var dt = BaseHelper.Ten2Date(reply_date);
                _replyDateStr = dt.ToString("yyyy-MM-dd HH:mm");
                return _replyDateStr;
            }
            set { SetProperty(ref _replyDateStr, value); }
        }

    }

    /// <summary>
    /// A minimal shape of the commented content; only title is read, by ContentTitle.
    /// </summary>
    public class ContentM
    {
        public string id { get; set; }
        public string title { get; set; }
    }

}
