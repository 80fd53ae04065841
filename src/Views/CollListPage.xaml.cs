/*
 * Code-behind for a XAML page whose list view drops each selection right after it is made.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CollListPage : ContentPage
	{
		public CollListPage()
		{
			InitializeComponent();
			this.lvNomal.ItemSelected += delegate(object s, SelectedItemChangedEventArgs e)
			{
				// Clearing re-raises ItemSelected with null, which sets null again and then stops
				// because nothing changes.
				this.lvNomal.SelectedItem = null;
			};
		}
	}
}
