/*
 * Code-behind that only loads the page's compiled XAML layout and adds no behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackCreatePage : ContentPage
    {
        public FeedbackCreatePage()
        {
            InitializeComponent();
        }
    }
}
