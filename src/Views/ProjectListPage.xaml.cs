/*
 * Builds a page with one schedule tab whose item taps go to the page's view model, and passes
 * pull-to-refresh gestures to that view model's refresh command.
 */
using System;
using Syncfusion.SfPullToRefresh.XForms;
using Xam.Plugin.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectListPage : ContentPage
    {
        public ProjectListPage()
        {
            InitializeComponent();
            pullToRefresh.Refreshing += PullToRefresh_Refreshing;
            var tabSchedule = new QuaviTix.Customer.ContentTabView(Global.Channel_Schedual, false, false, false);
            // BindingContext must already be a ProjectListPageViewModel once InitializeComponent
            // has run, or this cast fails.
            tabSchedule.ItemTapEnventHandler += ((ViewModels.ProjectListPageViewModel)BindingContext).ItemTapped;
            var item = new TabItem("规划与计划", tabSchedule);
            tabView.ItemSource.Add(item);
        }

        private void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;
            ((ViewModels.ProjectListPageViewModel)BindingContext).DoRefreshCommand.Execute(new object());
            // The flag is cleared as soon as Execute returns, so the indicator only covers work
            // the command does synchronously.
            pullToRefresh.IsRefreshing = false;
        }
    }
}
