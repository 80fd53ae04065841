/*
 * Plain project record: id, title, creator, and the branch and implement representatives, with no
 * display logic.
 */
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class ReultProjectInfoModel
    {
        public string id { get; set; }
        public string title { get; set; }
        public string creator { get; set; }
        public string branch_representative { get; set; }
        public string implement_representative { get; set; }
    }
}
