/*
 * A search result that combines the matched contents and their paging with a string-keyed channel
 * dictionary and the matching projects.
 */
using System.Collections.Generic;

namespace QuaviTix.Models
{
    public class ResultContentSearchModel
    {
        public List<ContentModel> Contents { get; set; }
        public PageList Page { get; set; }
        public Dictionary<string, string> Channels { get; set; } 

        public List<ProjectSearchModel> Projects { get; set; }
    }

}
