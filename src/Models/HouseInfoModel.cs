/*
 * A property or project record with location, responsible parties and room counts, plus bindable
 * values derived for display. The thumbnail getter substitutes a default image name. Two getters
 * wrap the description and environment text as HTML sources for a web view. The Creator id/name
 * pair defined below fills the creator and confirmer lists.
 */
using QuaviTix.Helper;
using Prism.Mvvm;
using System.Collections.Generic;
using Xamarin.Forms;

namespace QuaviTix.Models
{
    public class HouseInfoModel: BindableBase
    {
        public string _id { get; set; }
        public long confirm_date { get; set; }
        public List<Creator> confirmer { get; set; }
        public long create_date { get; set; }
        public List<Creator> creator { get; set; }
        public string site_id { get; set; }
        public long sort { get; set; } 
        public bool status { get; set; }
        public bool removed { get; set; }
        public string branch_id { get; set; }
        public string type_id { get; set; }
        public string link_url { get; set; }
        public string name { get; set; }
        private string _thumb_name;
        /// <summary>
        /// A null or empty thumbnail name is replaced with "ic_thumb_def.png" on read and stored.
        /// Later reads return the default without any set, and setting a new name replaces it.
        /// </summary>
        public string thumb_name
        {
            get {
                if(string.IsNullOrEmpty(_thumb_name))
                    _thumb_name = "ic_thumb_def.png";
                return _thumb_name; }
            set { SetProperty(ref _thumb_name, value); }
        }
     
        public string openness_date { get; set; }
        public string doc_num { get; set; }
        public string duty_branch { get; set; }
        public string duty_person { get; set; }
        public string address { get; set; }
        public double longitude { get; set; }
        public double latitude { get; set; }
        public string desc { get; set; }
        public string env_desc { get; set; }
        public string room_thumb { get; set; }
        public int total_room { get; set; }
        public int booked_room { get; set; }

        HtmlWebViewSource _descHtmlSource;
        public HtmlWebViewSource DescHtmlSource
        {
            // Builds a new HtmlWebViewSource on every read from desc run through
            // BaseHelper.GetWebViewData. The backing field written by the setter is never
            // returned, so a binding gets a fresh source each time.
            get
            {
                var data = BaseHelper.GetWebViewData(desc);
                HtmlWebViewSource htmlsource = new HtmlWebViewSource();
                htmlsource.Html = data;
                return htmlsource;
            }
            set { SetProperty(ref _descHtmlSource, value);}
        }

        HtmlWebViewSource _env_descHtmlSource;
        public HtmlWebViewSource Env_descHtmlSource
        {
            get
            {
                // Built the same way as DescHtmlSource, but from env_desc.
                var data = BaseHelper.GetWebViewData(env_desc);
                HtmlWebViewSource htmlsource = new HtmlWebViewSource();
                htmlsource.Html = data;
               return htmlsource;
            }
            set { SetProperty(ref _env_descHtmlSource, value); }
        }

        /// <summary>
        /// New instances start with sort 2000 and with status and removed both false. Any
        /// deserializer that uses this constructor keeps these defaults for fields missing from its
        /// input.
        /// </summary>
        public HouseInfoModel()
        {
            sort = 2000;
            status = false;
            removed = false;
        }

    }

    /// <summary>
    /// An id/name pair, used in the creator and confirmer lists of HouseInfoModel and as the single
    /// creator of ContentCommentModel.
    /// </summary>
    public class Creator : BindableBase
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
