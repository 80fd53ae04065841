/*
 * Result envelope for comments: a CommentModel list, PageList paging data and a string-to-string
 * channel dictionary.
 */
using System.Collections.Generic;
using Helper = QuaviTix.Helper;
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class ResultCommentsModel
    {
        public List<CommentModel> Comments { get; set; }
        public PageList Page { get; set; }
        public Dictionary<string, string> ChannelDicts { get; set; }
    }
}
