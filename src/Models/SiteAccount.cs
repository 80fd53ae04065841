using System;
using SQLite;

namespace QuaviTix.Models
{
    /// <summary>
    /// The signed-in resident as the server answers it, kept in the local database by nickname.
    /// </summary>
    public class SiteAccount
    {
        [PrimaryKey]
        public string nickname { get; set; }
        public string pwd { get; set; }
        public string name { get; set; }
        public string avatar { get; set; }
        public string photo_front { get; set; }
        public string photo_back { get; set; }
        public string phone { get; set; }
        public string id_no { get; set; }
        public string rand_key { get; set; }
        public bool activated { get; set; }
        public bool isbase { get; set; }
        public DateTime UpdateTime { get; set; }
        public string projectId { get; set; }
        public string sessionkey { get; set; }
        public string accountid { get; set; }
    }

    /// <summary>
    /// The copy of the account that the profile page shows.
    /// </summary>
    public class SiteAccountView : SiteAccount
    {
    }
}
