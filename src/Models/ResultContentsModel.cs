/*
 * One page of content items together with its paging details.
 */
using System.Collections.Generic;

namespace QuaviTix.Models
{
    public class ResultContentsModel 
    {
        public List<ContentModel> Contents { get; set; }
        public PageList Page { get; set; }
    }

}
