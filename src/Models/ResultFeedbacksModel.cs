/*
 * Pairs a page of site feedback summaries with PageList paging data. Each summary shows its
 * optional create_date as text.
 */
using System.Collections.Generic;
using Prism.Mvvm;
using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    public class ResultFeedbacksModel
    {
        public List<SiteFeedbackModel> Feedbacks { get; set; }
        public PageList Page { get; set; }
    }

    public class SiteFeedbackModel : BindableBase
    {
        public string id { get; set; }
        public string title { get; set; }

        public long? create_date { get; set; }

        private string _dateStr;
        /// <summary>
        /// Gives an empty string when create_date is null and the "yyyy-MM-dd HH:mm" form
        /// otherwise.
        /// </summary>
        public string DateStr { get { if (create_date.HasValue) { return Helper.BaseHelper.Ten2Date(create_date.Value).ToString("yyyy-MM-dd HH:mm"); } else return ""; } set { SetProperty(ref _dateStr, value); } }
    }
}
