using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using QuaviTix.Effect;
using QuaviTix.UserControls;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
    }
}
