/*
 * Hosts a web view whose view model gets a reference to it, and after each content load wires two
 * JavaScript callbacks: one sizes the view to the page's scroll height, the other opens a tapped
 * image in a full-screen photo browser. A separate popup image preview handler is attached only
 * while the page is visible.
 */
using QuaviTix.Helper;
using QuaviTix.ViewModels;
using Prism.Commands;
using Rg.Plugins.Popup.Extensions;
using Stormlion.PhotoBrowser;
using System;
using System.Collections.Generic;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SolicitationDetailPage : ContentPage
    {
        SolicitationDetailPageViewModel model;
        public EventHandler<PreviewImageEventArgs> PreviewImageEventHandler;

        List<string> images = new List<string>();
        public SolicitationDetailPage()
        {
            InitializeComponent();

            // The view model is the BindingContext set by the XAML, so InitializeComponent must
            // run first or the next lines see no model.
            model = (SolicitationDetailPageViewModel)BindingContext;
            // Both handlers run on every content load; each registers its callback before
            // injecting the script that calls it.
            fwvContent.OnContentLoaded += FwvContent_OnContentLoaded;
            fwvContent.OnContentLoaded += Fwcontent_OnContentLoaded;
            this.model.webview = this.fwvContent;

        }

        private async void FwvContent_OnContentLoaded(object sender, EventArgs e)
        {
            //通过回调方式来获取网页的高度
            fwvContent.AddLocalCallback("GetContentHeight", (str) =>
            {
                Console.WriteLine("FwvContent_OnContentLoaded--GetContentHeight--" + str);
                if (string.IsNullOrEmpty(str))
                    return;
                try
                {
                    // Parsing follows the current culture; text such as "1250" sets HeightRequest
                    // to 1250, while non-numeric text throws and is logged, leaving the height as
                    // it was.
                    double height = Double.Parse(str);
                    if (height > 0)
                    {
                        fwvContent.HeightRequest = height;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FwvContent_OnContentLoaded--Exception：" + ex.Message);
                }
            });

            //调用js方法获取网页的高度
            string script = "GetContentHeight(document.body.scrollHeight)";
            // The script passes document.body.scrollHeight to the GetContentHeight callback
            // registered above.
            await fwvContent.InjectJavascriptAsync(script);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and removing in OnDisappearing keeps a single subscription across
            // repeated appearances.
            PreviewImageEventHandler += PreviewImage;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            PreviewImageEventHandler -= PreviewImage;
        }
        public void PreviewImage(object sender, PreviewImageEventArgs args)
        {
            // Popup navigation touches the UI, so it is queued on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var preview = new PreViewImg(args.Images, args.Index);
                await Navigation.PushPopupAsync(preview);
            });
        }
        private async void Fwcontent_OnContentLoaded(object sender, EventArgs e)
        {
            fwvContent.AddLocalCallback("showBigImg", (str) =>
            {
                if (string.IsNullOrEmpty(str))
                    return;

                images.Clear();
                images.Add(str);

                try
                {
                    // The callback from the web view is marshalled to the main thread before the
                    // browser is built and shown.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var photoBrowser = new PhotoBrowser()
                        {
                            Photos = new List<Photo>() { new Photo() { URL = str }, },
                            ActionButtonPressed = (i) =>
                            {
                                // The action button closes the browser through the static Close.
                                PhotoBrowser.Close();
                            }
                        };
                        photoBrowser.Show();
                    });

                }
                catch (Exception ex)
                {
                    Console.WriteLine("SolicitationDetailPage--fwcontent_OnContentLoaded--Exception：" + ex.Message);
                }
            });
            // The script is built from the callback name, which must match the name registered
            // above.
            string script = BaseHelper.GetBigImgJS("showBigImg");
            await fwvContent.InjectJavascriptAsync(script);
        }
    }
}
