using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabPage : TabbedPage
    {
        public TabPage()
        {
            // Adds the tabs declared in the XAML. Children is empty before this runs.
            InitializeComponent();
        }
    }
}
