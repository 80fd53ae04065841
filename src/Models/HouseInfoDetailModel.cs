/*
 * Describes a housing item and exposes its desc and env_desc text as web view sources built by
 * Helper.BaseHelper.GetWebViewData.
 */
using Helper = QuaviTix.Helper;

using Xamarin.Forms;
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class HouseInfoDetailModel:BindableBase
    {
        public string id { get; set; }
        public string createname { get; set; }
        public string name { get; set; }
        public string openness_date { get; set; }
        public string desc { get; set; }
        public string env_desc { get; set; }
        public string room_thumb { get; set; }

        private HtmlWebViewSource _descHtmlSource;
        /// <summary>
        /// Every read builds a new HtmlWebViewSource from desc. The backing field written by the
        /// setter is never returned, so only desc drives the shown content. Env_descHtmlSource
        /// works the same way with env_desc.
        /// </summary>
        public HtmlWebViewSource DescHtmlSource { get { return new HtmlWebViewSource { Html = Helper.BaseHelper.GetWebViewData(desc) }; } set { SetProperty(ref _descHtmlSource, value); } }

        private HtmlWebViewSource _env_descHtmlSource;
        public HtmlWebViewSource Env_descHtmlSource { get { return new HtmlWebViewSource { Html = Helper.BaseHelper.GetWebViewData(env_desc) }; } set { SetProperty(ref _env_descHtmlSource, value); } }
    }
}
