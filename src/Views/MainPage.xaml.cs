using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaviTix.ViewModels;
using QuaviTix.Models;

using CarouselView.FormsPlugin.Abstractions;

using Rg.Plugins.Popup.Services;

using Syncfusion.SfPdfViewer.XForms;
using QuaviTix.Services;


namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        private MainPageViewModel model;
       

        public MainPage()
        {
            InitializeComponent();
           
            // The view model comes from the BindingContext set by the XAML, so this cast must
            // follow InitializeComponent; before it the context would not be set yet.
            this.model = (MainPageViewModel)base.BindingContext;
            model.CurrentProjectName = lbProjectName;



            lvDynamic.ItemSelected += (s, e) =>
            {
                // Clearing the selection keeps no row highlighted; this raises ItemSelected again
                // with a null item, which only clears it once more.
                lvDynamic.SelectedItem = null;
            };

            model.RowHeight  = lvDynamic.RowHeight;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page reloads its data.
            model.initialize();
        }


        void TapChannel_Tapped(object sender, EventArgs e)
        {
           
            TappedEventArgs tapped;
            tapped = e as TappedEventArgs;
            // Only a tap gesture carries a CommandParameter; any other event args are ignored.
            if (tapped == null)
                return;
            object item = tapped.Parameter;
         
           model.ChannelCommand.Execute(item);
           
        }

        void TapProject_Tapped(object sender, EventArgs e)
        {

            model.ProjectItemsCommand.Execute(-1);

        }
    }
}
