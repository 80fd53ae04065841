
/*
 * Code-behind for a compiled XAML content page; construction only builds the layout defined in the
 * markup.
 */
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HouseInfoTabPage : ContentPage
    {

        public HouseInfoTabPage()
        {
            // Creates the markup's controls, so they exist before any later code uses them.
            InitializeComponent();
        }
	}
}
