/*
 * Plain data holders with no behaviour: paging details for list results, the record of an uploaded
 * file with its stored names and picture variants, and an advert entry with a name and media path.
 */
using Xamarin.Forms;

namespace QuaviTix.Models
{
    /// <summary>
    /// This paging block travels with the items in list results such as ResultContentsModel and
    /// ResultHouseInfosModel.
    /// </summary>
    public class PageList 
    {
        public string Href { get; set; }
        public int Total { get; set; }
        public int PageSize { get; set; }
        public int PageCount { get; set; }
        public int CurrentPage { get; set; }
    }

    public class UploadTmp 
    {
        public string _id { get; set; }
        public string real_name { get; set; }
        public string saved_name { get; set; }
        public string html_name { get; set; }
        public long file_size { get; set; }
        public string file_type { get; set; }
        public string rand_key { get; set; }
        public string picture_l { get; set; }
        public string picture_m { get; set; }
        public string picture_s { get; set; }
        public string picture_xl { get; set; }
        public string picture_xxl { get; set; }
        public string session_key { get; set; }
        public bool status { get; set; }
        public long create_date { get; set; }
        public long update_date { get; set; }
        public string site_id { get; set; }
    }

    /// <summary>
    /// VoteListPageViewModel fills its HeadBanners collection with these entries from
    /// WebApiHelper.GETAdvertResource.
    /// </summary>
    public class AdvertResource
    {
        public string name { get; set; }
        public string media_path { get; set; }
    }

}
