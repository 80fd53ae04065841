/*
 * Xamarin.Forms page whose interface comes entirely from its compiled XAML, which the constructor
 * loads.
 */
using Syncfusion.XForms.TabView;
using Xamarin.Forms;

namespace QuaviTix.Views
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class AnnonceListPage : ContentPage
	{
		public AnnonceListPage()
		{
			InitializeComponent();
		}
	}
}
