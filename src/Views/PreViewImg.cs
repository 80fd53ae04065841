/*
 * Popup that pages through a list of image sources in a carousel, starting at a chosen index. The
 * constructor wraps each source in a downsampled CachedImage and gives each image a tap that
 * closes the popup. It then binds the carousel's items and position to a ChatImageModel, which
 * also keeps a reference back to this page.
 */
using FFImageLoading.Forms;
using Prism.Mvvm;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreViewImg : PopupPage
    {
        public ChatImageModel model;

        public PreViewImg(List<string> ImageItemsSource, int ImageSelectedPosition)
        {
            this.model = new ChatImageModel
            {
                ImageItemsSource = ImageItemsSource.Select(item => new CachedImage() { Source = item, DownsampleToViewSize = true, Aspect = Aspect.AspectFit }).ToList(),
                ImageSelectedPosition = ImageSelectedPosition,
                view = this
            };
            // Each image carries its own tap recognizer, so a tap anywhere on the shown picture
            // dismisses the preview.
            this.model.ImageItemsSource.ForEach(item =>
            {
                var tap = new TapGestureRecognizer();
                tap.Command = new Command(async () =>
                {
                    await Navigation.PopPopupAsync();
                });
                item.GestureRecognizers.Add(tap);
            });
            BindingContext = model;
            InitializeComponent();

            // The carousel exists only after InitializeComponent, so its bindings to the model's
            // position and items must come after that call.
            carousel.BindingContext = model;
            carousel.SetBinding(CarouselView.FormsPlugin.Abstractions.CarouselViewControl.PositionProperty, "ImageSelectedPosition");
            carousel.SetBinding(CarouselView.FormsPlugin.Abstractions.CarouselViewControl.ItemsSourceProperty, "ImageItemsSource");
        }
        
        async void OnClose(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }
    }

    public class ChatImageModel : BindableBase
    {
        public PreViewImg view;
        private List<CachedImage> _imageItemsSource;
        public List<CachedImage> ImageItemsSource
        {
            get => _imageItemsSource;
            set => SetProperty(ref _imageItemsSource, value);
        }
        private int _imageSelectedPosition;
        public int ImageSelectedPosition
        {
            get => _imageSelectedPosition;
            set => SetProperty(ref _imageSelectedPosition, value);

        }

        /// <summary>
        /// Each read of this property builds a new Command, and running it needs the view field to
        /// be set first.
        /// </summary>
        public Command ImageTappedCommand => new Command(async () => { await view.Navigation.PopPopupAsync(); });

    }
}
