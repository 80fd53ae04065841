/*
 * Code-behind for a page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectDetailPage : ContentPage
    {
		public ProjectDetailPage()
		{
			// Builds the XAML-declared controls, which don't exist before this call.
			InitializeComponent();
		}
    }
}
