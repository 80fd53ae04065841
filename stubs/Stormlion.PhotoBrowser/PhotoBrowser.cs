// Stand-in for Stormlion.PhotoBrowser (not served here): the open browser's photos, which the
// phone stand-in's screen lists.
using System;
using System.Collections.Generic;

namespace Stormlion.PhotoBrowser
{
    public class Photo
    {
        public string URL { get; set; }
        public string Title { get; set; }
    }

    public class PhotoBrowser
    {
        public static PhotoBrowser Current { get; private set; }

        public List<Photo> Photos { get; set; }
        public int StartIndex { get; set; }
        public Action<int> ActionButtonPressed { get; set; }

        public void Show() => Current = this;

        public static void Close() => Current = null;
    }
}
