/*
 * Small result shapes: an id/title project pair, a wrapper around a single numeric date, and a
 * result that holds a list of projects.
 */
using System.Collections.Generic;

namespace QuaviTix.Models
{
    public class ProjectModel
    {
        public string id { get; set; }
        public string title { get; set; }
    }


    public class DateModel
    {
        public long date { get; set; }
    }
    public class ResultBaseModel
    {
        public List<ProjectModel> Projects { get; set; }
    }
}
