/*
 * Profile screen that reuses the view model set as binding context in XAML, reinitializes it on
 * each appearance, and reloads sign status on pull-to-refresh.
 */
using QuaviTix.ViewModels;
using System;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuaviTix.Models;

namespace QuaviTix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProfilePage : ContentPage
	{
        private ProfilePageViewModel model;
		public ProfilePage ()
		{
			InitializeComponent ();
            // Null if the XAML binding context is another type.
            model = this.BindingContext as ProfilePageViewModel;
            pullToRefresh.Refreshing += PullToRefresh_Refreshing;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            model.Init();
        }

        private async void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            await model.GetSignStatus();
            // Reset only after the await, so the spinner stays until loading ends.
            if (pullToRefresh.IsRefreshing)
            {
                pullToRefresh.IsRefreshing = false;
            }
        }
	}
}
