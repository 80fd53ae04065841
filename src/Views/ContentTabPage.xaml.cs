/*
 * Builds one tab per current channel from the global channel arrays and routes each tab view's
 * events back to this page. Item taps are forwarded to the view model in the binding context.
 * Previous and next taps move the selected tab by one position.
 */
using CarouselView.FormsPlugin.Abstractions;
using QuaviTix.Customer;
using QuaviTix.ViewModels;
using Syncfusion.ListView.XForms;
using System;
using Xam.Plugin.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentTabPage : ContentPage
    {
        public ContentTabPage()
        {
            InitializeComponent();

            var titles = Global.CurrentChannelNames;
            var ids = Global.CurrentChannelIds;
            var check = Global.CurrentCheck;

            // Names and ids are read by the same index, so the id array must be at least as long
            // as the names array.
            for (var i = 0; i < titles.Length; i++)
            {
                var title = titles[i];

                // The two flags are false for the last tab and the first tab respectively; with
                // three channels, tab 0 gets (true, false) and tab 2 gets (false, true).
                var channelView = new ContentTabView(ids[i], check, i != titles.Length - 1, i != 0);
                channelView.ItemTapEnventHandler += ItemTapped;
                channelView.NextTappedEventHandler += NextTapped;
                channelView.PrevTappedEventHandler += PrevTapped;

                TabItem item = new TabItem(title, channelView);
                tabView.ItemSource.Add(item);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if BindingContext is not a ContentTabPageViewModel.
        /// </summary>
        public void ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            ((ContentTabPageViewModel)BindingContext).ItemTapped(sender, e);
        }

        private void PrevTapped(object sender, EventArgs e)
        {
            tabView.SelectedTabIndex = tabView.SelectedTabIndex - 1;
        }

        private void NextTapped(object sender, EventArgs e)
        {
            tabView.SelectedTabIndex = tabView.SelectedTabIndex + 1;
        }
    }
}
