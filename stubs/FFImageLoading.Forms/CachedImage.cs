// Stand-in for FFImageLoading.Forms (not served here): an Image with the caching options set.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public double DownsampleWidth { get; set; }
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}
