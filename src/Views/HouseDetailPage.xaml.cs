/*
 * Code-behind for a Xamarin.Forms page that reads its view model from the binding context after
 * InitializeComponent and hands it the room grid. While the page is shown, it listens for the view
 * model's image-preview event and opens a popup.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class HouseDetailPage : ContentPage
	{
		private ViewModels.HouseDetailPageViewModel model;

		public HouseDetailPage ()
		{
			InitializeComponent ();
            // The cast sees whatever binding context the markup set; if that is null, the grid is
            // not passed on.
            model = (ViewModels.HouseDetailPageViewModel)(BindingContext);
            if (model != null)
            {
                model.gridRoom = gridRoom;
            }

            this.lvBuildings.ItemSelected += (s, e) =>
            {
                // Clearing SelectedItem lets the same row be tapped again, and raises ItemSelected
                // once more with a null item.
                this.lvBuildings.SelectedItem = null;
            };
            this.lvNomal.ItemSelected += (s, e) =>
            {
                this.lvNomal.SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with the removal in OnDisappearing, so previews open only while this page is
            // visible.
            model.PreviewImageEventHandler += PreviewImage;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            model.PreviewImageEventHandler -= PreviewImage;
        }

        public void PreviewImage(object sender, ViewModels.PreviewImageEventArgs args)
        {
            // The popup is built and pushed on the main thread, whichever thread raised the event.
            Device.BeginInvokeOnMainThread(async () =>
            {
                PreViewImg preview = new PreViewImg(args.Images, args.Index);
                await Rg.Plugins.Popup.Extensions.NavigationExtension.PushPopupAsync(Navigation, preview);//打开
            });
        }
    }
}
