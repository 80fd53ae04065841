/*
 * An attachment available for download, with a human-readable size derived from the numeric
 * file_size.
 */
using Prism.Mvvm;
using System;

namespace QuaviTix.Models
{
    public class SiteAttachModel : BindableBase
    {
        public string id { get; set; }
        public string real_name { get; set; }
        public double file_size { get; set; }
        public string download_url { get; set; }
        string _sizeStr;
        public string SizeStr
        {
            get
            {
                // The invariant culture makes the decimal separator always ".", so the cut below
                // drops any fraction. For example, 2048.7 becomes "2048", which parses to 2048 and
                // is passed to BaseHelper.ToFileSize.
                string size = file_size.ToString(System.Globalization.CultureInfo.InvariantCulture);
                string whole = size;
                if (size != null && size.Contains("."))
                    whole = size.Substring(0, size.IndexOf('.'));
                long bytes = long.Parse(whole);
                _sizeStr =QuaviTix.Helper.BaseHelper.ToFileSize(bytes);
                return _sizeStr;
            }
            set { SetProperty(ref _sizeStr, value); }
        }
    }
}
