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
                string t = file_size.ToString(System.Globalization.CultureInfo.InvariantCulture);
                string x = t;
                if (t != null && t .Contains("."))
                    x = t.Substring(0, t.IndexOf('.'));
                long l = long.Parse(x);
                _sizeStr =QuaviTix.Helper.BaseHelper.ToFileSize(l);
                return _sizeStr;
            }
            set { SetProperty(ref _sizeStr, value); }
        }
    }
}
