/*
 * Builds a page with one tab of listings and routes pull-to-refresh and item taps to the page's
 * view model, which both handlers cast from BindingContext.
 */
using System;
using QuaviTix.Customer;
using QuaviTix.ViewModels;
using Xam.Plugin.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HouseTabPage : ContentPage
    {
        public HouseTabPage()
        {
            InitializeComponent();
            pullToRefresh.Refreshing += PullToRefresh_Refreshing;

            var channel2 = new ContentTabView(Global.Channel_SHZLFYXX, false, false, false);
            // The cast throws unless BindingContext is already a HouseTabPageViewModel after
            // InitializeComponent.
            channel2.ItemTapEnventHandler += ((HouseTabPageViewModel)this.BindingContext).ItemTapped;

            TabItem tabItem2 = new TabItem("社会租赁出售房源信息",
                                           channel2,
                                           null
                                          );
            tabView.ItemSource.Add(tabItem2);

           
        }

        private void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;
            ((HouseTabPageViewModel)BindingContext).DoRefreshCommand.Execute(new object());
            // The flag is cleared as soon as Execute returns, so work the command continues
            // asynchronously can outlast the spinner.
            pullToRefresh.IsRefreshing = false;
        }


    }
}
