/*
 * Content page whose layout lives entirely in XAML, compiled at build time.
 */
using FFImageLoading.Forms;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileEditPage : ContentPage
    {
        public ProfileEditPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
