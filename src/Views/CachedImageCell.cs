/*
 * List cell showing one image, scaled to fit and downsampled to the cell's size, whose source is
 * the cell's binding context.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace QuaviTix.Views
{
    public class CachedImageCell : ViewCell
    {
        CachedImage image;

        public CachedImageCell() : base()
        {
            image = new CachedImage
            {
                DownsampleToViewSize = true,
                Aspect = Aspect.AspectFit
            };
            View = image;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The binding context must be a string or null, because any other type makes this cast
            // throw.
            image.Source = (string)BindingContext;
        }
    }
}
