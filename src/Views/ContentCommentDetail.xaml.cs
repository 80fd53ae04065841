/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentCommentDetail : ContentPage
    {
        public ContentCommentDetail()
        {
            // Loads the XAML-declared element tree; named elements are null before this call.
            InitializeComponent();
        }
    }
}
