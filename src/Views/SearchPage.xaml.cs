/*
 * Defines a Xamarin.Forms page whose content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
