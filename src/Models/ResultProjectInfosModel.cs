/*
 * Pairs a page of project summaries with PageList paging data. Each summary keeps its area,
 * investment and resident figures as strings and formats release_date for display.
 */
using System.Collections.Generic;
using Prism.Mvvm;

using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    public class ResultProjectInfosModel
    {
        public List<ProjectInfoModelT> Projects { get; set; }
        public PageList Page { get; set; }
    }

    public class ProjectInfoModelT:BindableBase
    {
        public string id { get; set; }
        public string title { get; set; }
        public string land_area { get; set; }
        public string investment { get; set; }
        public string total_residents { get; set; }
        public string total_area { get; set; }
        public string residential_area { get; set; }
        public long release_date { get; set; }

        private string _dateSimpleStr;
        /// <summary>
        /// Every read formats release_date to the minute, including hours and minutes, and ignores
        /// the value the setter stored.
        /// </summary>
        public string DateSimpleStr { get { return Helper.BaseHelper.Ten2Date(release_date).ToString("yyyy-MM-dd HH:mm"); } set { SetProperty(ref _dateSimpleStr, value); } }
    }
}
