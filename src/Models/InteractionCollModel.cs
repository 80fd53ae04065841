/*
 * A collected interaction item, holding a title, body, view count and release, start and end
 * times. It derives bindable display values on each read: a labelled view count, a labelled
 * release time, and an HTML source for a web view built from body.
 */
using QuaviTix.Helper;
using Xamarin.Forms;
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class InteractionCollModel : BindableBase
    {
        public string id { get; set; }
        public string title { get; set; }
        public string body { get; set; }
        public long release_date { get; set; }
        public int views { get; set; }
        public long start_date { get; set; }
        public long end_date { get; set; }

        private string _viewsStr;
        public string ViewsStr
        {
            get
            {
                // For views = 7 this reads "访问次数：7"; the backing field is never returned.
                return string.Format("访问次数：{0}", views);
            }
            set { SetProperty(ref _viewsStr, value); }
        }
        private string _dateStr;
        public string DateStr
        {
            get
            {
                // This uses the same formatting as ContentModel.DateStr: release_date goes through
                // BaseHelper.Ten2Date and is written as "yyyy-MM-dd HH:mm" after the "发布时间："
                // label.
                var dt = BaseHelper.Ten2Date(release_date);
                var s = dt.ToString("yyyy-MM-dd HH:mm");
                return string.Format("发布时间：{0}", s);
            }
            set { SetProperty(ref _dateStr, value); }
        }
        HtmlWebViewSource _contentHtmlSource;
        public HtmlWebViewSource ContentHtmlSource
        {
            // Returns a new HtmlWebViewSource on each read; the value stored by the setter is
            // never returned.
            get
            {
                var data = BaseHelper.GetWebViewData(body);
                HtmlWebViewSource htmlsource = new HtmlWebViewSource();
                htmlsource.Html = data;
                return htmlsource;
            }
            set { SetProperty(ref _contentHtmlSource, value); }
        }
    }
}
