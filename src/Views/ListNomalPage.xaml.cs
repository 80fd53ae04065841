/*
 * Loads the page markup, keeps its view model and clears list selection after every pick.
 */
using QuaviTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListNomalPage : ContentPage
    {
        ListNomalPageViewModel model;
        public ListNomalPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent so any binding context the markup sets is present; a
            // null context leaves model null.
            model = (ListNomalPageViewModel)BindingContext;
            lvNomal.ItemSelected += (s, e) =>
            {
                // Clearing the selection removes the highlight and lets the same row be selected
                // again.
                lvNomal.SelectedItem = null;
            };
        }
    }
}
