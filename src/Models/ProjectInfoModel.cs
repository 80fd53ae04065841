using Prism.Mvvm;

namespace QuaviTix.Models
{
    /// <summary>
    /// A project with the ids of its leader, branch and type, and their names once looked up.
    /// </summary>
    public class ProjectInfoModel : BindableBase
    {
        public string _id { get; set; }
        public string title { get; set; }
        public string leader_id { get; set; }
        public string branch_id { get; set; }
        public string type_id { get; set; }
        public string LeaderNameStr { get; set; }
        public string BranchNameStr { get; set; }
        public string TypeNameStr { get; set; }
    }

    public class HouseUnit
    {
        public string name { get; set; }
    }

    public class Confirmer
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
