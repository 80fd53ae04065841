using CarouselView.FormsPlugin.Abstractions;
using QuaviTix.CustomControl;
using QuaviTix.Helpers;
using QuaviTix.Helpers.LV;
using QuaviTix.Models;
using QuaviTix_API.Client;
using QuaviTix_API.Models;
using Prism.Behaviors;
using Prism.Mvvm;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This layout is built in code and stands in for the generated XAML loader.
        /// </summary>
        private void InitializeComponent()
        {
            var headerColor = Color.FromHex("#A0C9FF");
            var titleColor = Color.FromHex("#3C8BDB");
            var lineColor = Color.FromHex("#D1DEEA");

            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            SetBinding(TitleProperty, new Binding("Title"));
            BackgroundColor = headerColor;

            var baseItem = new ToolbarItem { Text = "征收基地" };
            baseItem.SetBinding(MenuItem.CommandProperty, new Binding("BaseCommand"));
            ToolbarItems.Add(baseItem);

            var content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            cvChannel = new CarouselViewControl
            {
                StyleId = "cvChannel",
                HeightRequest = 110,
                Orientation = CarouselViewOrientation.Horizontal,
                ShowArrows = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                ItemTemplate = new DataTemplate(CreateChannelItem)
            };
            cvChannel.SetBinding(CarouselViewControl.ItemsSourceProperty, new Binding("HeaderChannels"));
            cvChannel.SetBinding(CarouselViewControl.PositionProperty, new Binding("SelectedPosition"));
            content.Children.Add(cvChannel);

            var indicatorBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 30,
                BackgroundColor = headerColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            var indicators = new StackLayout
            {
                HeightRequest = 20,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                BackgroundColor = headerColor
            };
            for (int position = 0; position < 4; position++)
            {
                indicators.Children.Add(CreatePositionIndicator(position.ToString()));
            }
            indicatorBar.Children.Add(indicators);
            content.Children.Add(indicatorBar);

            var projectSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Padding = new Thickness(0, 15, 0, 10),
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            lbProjectName = new Label
            {
                StyleId = "lbProjectName",
                Text = "--",
                TextColor = titleColor,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center
            };
            var tapProject = new TapGestureRecognizer();
            tapProject.Tapped += TapProject_Tapped;
            lbProjectName.GestureRecognizers.Add(tapProject);
            projectSection.Children.Add(lbProjectName);

            projectSection.Children.Add(new BoxView
            {
                BackgroundColor = lineColor,
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 5)
            });

            cvProjects = new CarouselViewControl
            {
                StyleId = "cvProjects",
                HeightRequest = 90,
                Orientation = CarouselViewOrientation.Horizontal,
                ShowArrows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                ShowIndicators = false,
                BackgroundColor = Color.White,
                ItemTemplate = new DataTemplate(CreateProjectItem)
            };
            cvProjects.SetBinding(CarouselViewControl.ItemsSourceProperty, new Binding("Projects"));
            cvProjects.SetBinding(CarouselViewControl.PositionProperty, new Binding("ProjectSelectPosition"));
            projectSection.Children.Add(cvProjects);
            content.Children.Add(projectSection);

            content.Children.Add(new BoxView
            {
                BackgroundColor = headerColor,
                HeightRequest = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            });

            lvDynamic = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "lvDynamic",
                BackgroundColor = Color.White,
                RowHeight = 75,
                Margin = new Thickness(0),
                SeparatorVisibility = SeparatorVisibility.Default,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            lvDynamic.SetBinding(HeightRequestProperty, new Binding("lvDynamicHeight"));
            lvDynamic.SetBinding(ListView.ItemsSourceProperty, new Binding("SolicitationDynamics"));

            var itemTapped = new EventToCommandBehavior
            {
                EventName = "ItemTapped",
                EventArgsParameterPath = "Item"
            };
            itemTapped.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ItemsCommand"));
            lvDynamic.Behaviors.Add(itemTapped);

            var dynamicTitle = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 8)
            };
            dynamicTitle.Children.Add(new Image
            {
                Source = "ic_dynamic.png",
                Aspect = Aspect.AspectFill,
                WidthRequest = 20,
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0)
            });
            dynamicTitle.Children.Add(new Label
            {
                Text = "征收动态",
                TextColor = titleColor,
                FontSize = 18,
                VerticalOptions = LayoutOptions.Center
            });

            var dynamicHeader = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center
            };
            dynamicHeader.Children.Add(dynamicTitle);
            dynamicHeader.Children.Add(new BoxView
            {
                BackgroundColor = lineColor,
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 3)
            });

            lvDynamic.Header = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = dynamicHeader
            };
            lvDynamic.ItemTemplate = new DataTemplate(CreateDynamicItem);
            content.Children.Add(lvDynamic);

            content.Children.Add(new BoxView
            {
                BackgroundColor = Color.White,
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            Content = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                BackgroundColor = Color.White,
                Content = content
            };
        }

        /// <summary>
        /// The dot has no binding context of its own and inherits the page's view model for
        /// SelectedPosition.
        /// </summary>
        private static Image CreatePositionIndicator(string position)
        {
            var indicator = new Image
            {
                Source = "ic_circle_white.png",
                HeightRequest = 5,
                WidthRequest = 5,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };

            // Each dot turns dark only while SelectedPosition matches its position string, so the
            // bound value has to compare equal to "0" through "3"; the caller builds exactly four
            // dots for channel positions 0–3.
            var selected = new DataTrigger(typeof(Image))
            {
                Binding = new Binding("SelectedPosition"),
                Value = position
            };
            selected.Setters.Add(new Setter
            {
                Property = Image.SourceProperty,
                Value = ImageSource.FromFile("ic_circle_dark.png")
            });
            indicator.Triggers.Add(selected);

            return indicator;
        }
    }
}
