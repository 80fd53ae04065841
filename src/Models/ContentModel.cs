/*
 * A content item as received from the server, with bindable strings derived for display: a
 * labelled view count, a labelled and a plain release time, and HTML prepared for a web view from
 * body. The derived getters compute from the raw fields on each read, so their results never
 * depend on what their setters stored; the setters only raise change notices.
 */
using QuaviTix.Helper;
using Prism.Mvvm;
using System.Collections.Generic;
using Xamarin.Forms;

namespace QuaviTix.Models
{
    public class ContentModel: BindableBase
    {
        public string _id { get; set; }
        public string author { get; set; }
        public string name { get; set; }
        public string title { get; set; }
        public int views { get; set; }
        public string description { get; set; }
        public string copy_from { get; set; }
        public long create_date { get; set; }
        public string body { get; set; }
        public long release_date { get; set; }
        public string thumb_name { get; set; }
        public List<string> channel { get; set; }
        public List<SiteAttachModel> Attachs { get; set; }



        private string _viewsStr;
        public string ViewsStr
        {
            get
            {
                // For views = 42 this reads "访问次数：42".
                return string.Format("访问次数：{0}", views);
            }
            set { SetProperty(ref _viewsStr, value); }
        }
        private string _dateStr;
        public string DateStr
        {
            get
            {
                // DateStr and DateSimpleStr format the same release_date in the same way; DateStr
                // only adds the "发布时间：" label in front.
                var dt = BaseHelper.Ten2Date(release_date);
                var s = dt.ToString("yyyy-MM-dd HH:mm");
                return string.Format("发布时间：{0}", s);
            }
            set { SetProperty(ref _dateStr, value); }
        }
        private string _dateSimpleStr;
        public string DateSimpleStr
        {
            get
            {
                var dt = BaseHelper.Ten2Date(release_date);
                var s = dt.ToString("yyyy-MM-dd HH:mm");
                return s;
            }
            set { SetProperty(ref _dateSimpleStr, value); }
        }
        /// <summary>
        /// A plain auto-property with no derivation, unlike the other *Str members, so it stays
        /// null unless something assigns it.
        /// </summary>
        public string ChannelStr { get; set; }
        private string _contentHtmlSourceStr;
        public string ContentHtmlSourceStr
        {
            get
            {
                // body passes through BaseHelper.GetWebViewData on every read. The result is kept
                // in the backing field only until the next read.
                _contentHtmlSourceStr = BaseHelper.GetWebViewData(body);
                return _contentHtmlSourceStr;
            }
            set { SetProperty(ref _contentHtmlSourceStr, value); }
        }
    }
}
