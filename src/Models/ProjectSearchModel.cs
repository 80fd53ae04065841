using Prism.Mvvm;
using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    /// <summary>
    /// A project search result row.
    /// </summary>
    public class ProjectSearchModel : BindableBase
    {
        public string id { get; set; }
        public string title { get; set; }
        public string decision_number { get; set; }
        public long release_date { get; set; }
        public string branch_representative { get; set; }
        public string implement_representative { get; set; }

        private string _releaseDateStr;

        public string ReleaseDateStr
        {
            get
            {
                var releaseDate = Helper.BaseHelper.Ten2Date(release_date);
                // The format call adds nothing around the date; the result is just "yyyy-MM-dd
                // HH:mm".
                _releaseDateStr = string.Format("{0}", releaseDate.ToString("yyyy-MM-dd HH:mm"));
                return _releaseDateStr;
            }
            set { SetProperty(ref _releaseDateStr, value); }
        }
    }
}
