/*
 * Pairs a page of feedback entries with PageList paging data. Each entry formats its date with a
 * feedback-time label and masks the author's name.
 */
using System.Collections.Generic;
using Prism.Mvvm;
using Helper = QuaviTix.Helper;

namespace QuaviTix.Models
{
    public class ResultCollFeedbackModel
    {
        public List<CollFeedbackModel> CollFeedbacks { get; set; }
        public PageList Page { get; set; }
    }

    public class CollFeedbackModel : BindableBase
    {
        public string id { get; set; }
        public string body { get; set; }
        public long create_date { get; set; }
        public string name { get; set; }

        private string _dateStr;
        public string DateStr { get { return string.Format("反馈时间：{0}", Helper.BaseHelper.Ten2Date(create_date).ToString("yyyy-MM-dd HH:mm")); } set { SetProperty(ref _dateStr, value); } }

        private string _nameStr;
        /// <summary>
        /// A name longer than one character keeps only its first character plus "**", so "abc"
        /// shows as "a**". Empty, one-character or null names pass through unchanged.
        /// </summary>
        public string NameStr { get { if (!string.IsNullOrEmpty(name) && name.Length > 1) { _nameStr = string.Format("{0}**", name.Substring(0, 1)); } else { _nameStr = name; } return _nameStr; } set { SetProperty(ref _nameStr, value); } }
    }
}
