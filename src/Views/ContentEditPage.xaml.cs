/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentEditPage : ContentPage
    {
        public ContentEditPage()
        {
            // Builds the controls declared in XAML; they are unset before this runs.
            InitializeComponent();
        }
    }
}
