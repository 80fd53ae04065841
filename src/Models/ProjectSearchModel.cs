/*
 * Holds one project search result. ReleaseDateStr turns release_date into display text through
 * Helper.BaseHelper.Ten2Date.
 */
using Prism.Mvvm;
using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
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
                // Rebuilt from release_date to the minute on every read, overwriting anything the
                // setter stored.
                _releaseDateStr = Helper.BaseHelper.Ten2Date(release_date).ToString("yyyy-MM-dd HH:mm");
                return _releaseDateStr;
            }
            set { SetProperty(ref _releaseDateStr, value); }
        }
    }
}
