/*
 * Result envelope for one project: a ProjectInfoModel plus three string-to-string dictionaries
 * named BranchDicts, LeaderDicts and Dicts.
 */
using System.Collections.Generic;
using Prism.Mvvm;

namespace QuaviTix.Models
{
    public class ResultProjectInfoModel
    {
        public Dictionary<string, string> BranchDicts { get; set; }
        public Dictionary<string, string> LeaderDicts { get; set; }
        public Dictionary<string, string> Dicts { get; set; }
        public ProjectInfoModel ProjectInfo { get; set; }
    }
}
