// Stand-in for FFImageLoading.Transformations (not served here): the corner rounding options.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public enum CornerTransformType
    {
        AllRounded,
        AllCut
    }

    /// <summary>
    /// Only holds sizes here, whereas FFImageLoading cuts or rounds corners.
    /// </summary>
    public class CornersTransformation : ITransformation
    {
        public CornerTransformType CornersTransformType { get; set; }
        public double TopLeftCornerSize { get; set; }
        public double TopRightCornerSize { get; set; }
        public double BottomLeftCornerSize { get; set; }
        public double BottomRightCornerSize { get; set; }
    }
}
