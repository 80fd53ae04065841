/*
 * Shows a detail page whose web view, once its content has loaded, gets a script injected that can
 * call back into the page with an image address, and that address opens a full-screen photo
 * browser. The public PreviewImage handler field is wired to PreviewImage only while the page is
 * visible, and pushes a popup preview for a list of images starting at an index.
 */
using System;
using System.Collections.Generic;
using QuaviTix.Helper;
using QuaviTix.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Stormlion.PhotoBrowser;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NormalDetailPage : ContentPage
    {
        List<string> images = new List<string>();
        private NormalDetailPageViewModel model;

        /// <summary>
        /// 图片预览事件
        /// </summary>
        public EventHandler<PreviewImageEventArgs> PreviewImageEventHandler;

        public NormalDetailPage()
        {
            InitializeComponent();
            // The view model comes from the binding context set by the XAML, so this cast throws
            // if that context is another type.
            model = (NormalDetailPageViewModel)BindingContext;
            fwcontent.OnContentLoaded += Fwcontent_OnContentLoaded;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribing here and unsubscribing on disappear keeps PreviewImage from being
            // attached twice when the page reappears.
            PreviewImageEventHandler += PreviewImage;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            PreviewImageEventHandler -= PreviewImage;
        }

        public void PreviewImage(object sender, PreviewImageEventArgs args)
        {
            // Navigation has to run on the UI thread, so the push is marshalled there whatever
            // thread raised the event.
            Device.BeginInvokeOnMainThread(async () =>
            {
                //跳转图片预览页面
                var preview = new PreViewImg(args.Images, args.Index);
                await Navigation.PushPopupAsync(preview);
            });
        }

        private async void Fwcontent_OnContentLoaded(object sender, EventArgs e)
        {
            // The callback is registered before the script is injected, so the script can call it
            // by this name.
            fwcontent.AddLocalCallback("showBigImg", (str) =>
            {
                if (string.IsNullOrEmpty(str)) return;
                // Only the latest tapped image is kept.
                images.Clear();
                images.Add(str);
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var browser = new PhotoBrowser()//图片预览
                        {
                            Photos = new List<Photo>
                            {
                                new Photo {URL = str}
                            },
                            ActionButtonPressed = (i) =>
                            {
                                PhotoBrowser.Close();
                            }
                        };
                        browser.Show();
                    });
                }
                catch (Exception ex)
                {
                    Console.WriteLine("NormalDetailPage--fwcontent_OnContentLoaded--Exception：" + ex.Message);
                }
            });
            // The name passed here must match the callback name registered above.
            string script = BaseHelper.GetBigImgJS("showBigImg");
            await fwcontent.InjectJavascriptAsync(script);
        }
    }
}
