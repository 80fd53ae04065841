/*
 * Pairs a page of signing projects with PageList paging data. Each project turns its dates and
 * progress into labelled Chinese display strings.
 */
using System.Collections.Generic;
using Prism.Mvvm;

using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    public class ResultProjectSignModel
    {
        public List<SignModel> Projects { get; set; }
        public PageList Page { get; set; }
    }

    public class SignModel : BindableBase
    {
        public string id { get; set; }
        public string title { get; set; }
        public string signed_residents { get; set; }
        public long start_date { get; set; }
        public long end_date { get; set; }
        public long remaining_date { get; set; }
        public string signed_progress { get; set; }

        private string _signDateStr;
        /// <summary>
        /// Drops the time of day because both ends use "yyyy-MM-dd". A range that starts and ends
        /// on the same day therefore shows the same date twice.
        /// </summary>
        public string SignDateStr { get { _signDateStr = string.Format("签约时间：{0} 至 {1}", Helper.BaseHelper.Ten2Date(start_date).ToString("yyyy-MM-dd"), Helper.BaseHelper.Ten2Date(end_date).ToString("yyyy-MM-dd")); return _signDateStr; } set { SetProperty(ref _signDateStr, value); } }

        private string _signProgressStr;
        /// <summary>
        /// signed_progress is inserted exactly as given, with no unit added. A null value leaves
        /// only the label.
        /// </summary>
        public string SignProgressStr { get { _signProgressStr = string.Format("签约进度：{0}",signed_progress); return _signProgressStr; } set { SetProperty(ref _signProgressStr, value); } }
    }
}
