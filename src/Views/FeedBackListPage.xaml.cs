/*
 * Xamarin.Forms page that adds no logic and only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeedBackListPage : ContentPage
	{
		public FeedBackListPage ()
		{	
			InitializeComponent ();
		}
	}
}
