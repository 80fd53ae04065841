/*
 * Builds the XAML page and clears the list view's selection after each pick, so a selected row
 * never stays highlighted.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollBackListPage : ContentPage
    {
        public CollBackListPage()
        {
            InitializeComponent();

            lvNomal.ItemSelected += (s, e) => {
                lvNomal.SelectedItem = null;
            };
        }
    }
}
