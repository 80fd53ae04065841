/*
 * Builds the home page entirely in code and connects it to a Prism view model. The constructor
 * first builds the view tree, which turns on view-model autowiring. It then reads the view model
 * from BindingContext and hands it the project-name label and the list row height. Every
 * OnAppearing calls the view model's initialize. Taps reach the view model through ChannelCommand,
 * ProjectItemsCommand and, via a behavior, ItemsCommand. All other data flows through bindings on
 * the view model's properties.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaviTix.ViewModels;
using QuaviTix.Models;

using CarouselView.FormsPlugin.Abstractions;

using Rg.Plugins.Popup.Services;

using Syncfusion.SfPdfViewer.XForms;
using Prism.Behaviors;
using Prism.Mvvm;
using Xamarin.Forms.Internals;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using QuaviTix.Customer;


namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Taken from BindingContext in the constructor, so it is only usable after
        /// InitializeComponent has run autowiring.
        /// </summary>
        private MainPageViewModel model;
        /// <summary>
        /// These controls are created in InitializeComponent rather than loaded from XAML, so they
        /// stay null until that call.
        /// </summary>
        private CarouselViewControl cvChannel;
        private CarouselViewControl cvProjects;
        /// <summary>
        /// Passed to the view model as the control itself, not through a binding.
        /// </summary>
        private Label lbProjectName;
        private ListView lvDynamic;
       

        public MainPage()
        {
            InitializeComponent();
           
            // Relies on the autowiring switched on in InitializeComponent having already assigned
            // a MainPageViewModel. If this ran first, model would be null and the next line would
            // throw.
            this.model = (MainPageViewModel)base.BindingContext;
            model.CurrentProjectName = lbProjectName;



            // Clearing the selection keeps a tapped row from staying highlighted. Taps are still
            // handled by the ItemTapped behavior, which fires again even for the same row.
            lvDynamic.ItemSelected += (s, e) =>
            {
                lvDynamic.SelectedItem = null;
            };

            // Copies the fixed row height of 75 set in InitializeComponent. The list's own
            // HeightRequest is bound to the view model's lvDynamicHeight.
            model.RowHeight  = lvDynamic.RowHeight;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returns to this page, not just the first.
            model.initialize();
        }


        void TapChannel_Tapped(object sender, EventArgs e)
        {
           
            // Parameter carries the tile's CommandParameter string, "0" to "3", set in
            // LoadChannelTemplate; other event args are ignored.
            var tapped = e as TappedEventArgs;
            if (tapped == null)
                return;
         
           // The value is the tile's column on its carousel page, since every page of the template
           // uses the same four strings.
           model.ChannelCommand.Execute(tapped.Parameter);
           
        }

        void TapProject_Tapped(object sender, EventArgs e)
        {

            // Always passes -1; the project label carries no parameter of its own.
            model.ProjectItemsCommand.Execute(-1);

        }

        /// <summary>
        /// Autowiring and the Title binding are set first, so every later binding resolves against
        /// the view model. The stack runs top to bottom: the channel carousel (110 high), the
        /// four-dot indicator bar, the project name and project carousel, a 12-high spacer, the
        /// dynamics list and a bottom spacer. The whole stack sits inside one vertical ScrollView.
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
                ItemTemplate = new DataTemplate(LoadChannelTemplate)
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
                ItemTemplate = new DataTemplate(new ProjectTemplate().LoadDataTemplate)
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
            lvDynamic.ItemTemplate = new DataTemplate(LoadItemTemplate);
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
        /// Makes one 5x5 indicator dot that shows the white image. While the bound SelectedPosition
        /// equals position, the trigger swaps in the dark image, and it reverts once they differ.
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

            // Binds through the page's BindingContext to the same SelectedPosition that the
            // channel carousel's Position uses.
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

		/// <summary>
		/// Called once per channel carousel page. It is an instance method because each tile
		/// subscribes this page's TapChannel_Tapped. The bound item supplies Icon and Name for the
		/// first tile, and Icon1 to Icon3 and Name1 to Name3 for the others.
		/// </summary>
		private object LoadChannelTemplate() {
			var column1 = new ColumnDefinition();
			var column2 = new ColumnDefinition();
			var column3 = new ColumnDefinition();
			var column4 = new ColumnDefinition();
			var tile1 = new StackLayout();
			var tapGestureRecognizer1 = new TapGestureRecognizer();
			var image1 = new Image();
			var label1 = new Label();
			var tile2 = new StackLayout();
			var tapGestureRecognizer2 = new TapGestureRecognizer();
			var image2 = new Image();
			var label2 = new Label();
			var tile3 = new StackLayout();
			var tapGestureRecognizer3 = new TapGestureRecognizer();
			var image3 = new Image();
			var label3 = new Label();
			var grid = new Grid();
			grid.StyleId = "item";
			grid.ColumnSpacing = 0.0;
			grid.RowSpacing = 0.0;
			column1.Width = new GridLength(1, GridUnitType.Star);
			grid.ColumnDefinitions.Add(column1);
			column2.Width = new GridLength(1, GridUnitType.Star);
			grid.ColumnDefinitions.Add(column2);
			column3.Width = new GridLength(1, GridUnitType.Star);
			grid.ColumnDefinitions.Add(column3);
			column4.Width = new GridLength(1, GridUnitType.Star);
			grid.ColumnDefinitions.Add(column4);
			var row1 = new RowDefinition();
			// The fixed 100-high row sits inside the 110-high carousel set in InitializeComponent.
			row1.Height = new GridLength(100);
			grid.RowDefinitions.Add(row1);
			// The first tile has no IsVisible binding, so it shows on every page.
			tile1.SetValue(Grid.RowProperty, 0);
			tile1.SetValue(Grid.ColumnProperty, 0);
			tile1.Orientation = StackOrientation.Vertical;
			tile1.VerticalOptions = LayoutOptions.Start;
			tile1.BackgroundColor = Color.White;
			tile1.Padding = new Thickness(0, 15);
			tapGestureRecognizer1.Tapped += this.TapChannel_Tapped;
			tapGestureRecognizer1.CommandParameter = "0";
			tile1.GestureRecognizers.Add(tapGestureRecognizer1);
			image1.SetBinding(Image.SourceProperty, "Icon");
			image1.Aspect = Aspect.AspectFill;
			image1.WidthRequest = 45;
			image1.HeightRequest = 45;
			image1.HorizontalOptions = LayoutOptions.Center;
			tile1.Children.Add(image1);
			label1.SetBinding(Label.TextProperty, "Name");
			label1.FontSize = 15;
			label1.HorizontalOptions = LayoutOptions.Center;
			label1.TextColor = Color.Black;
			label1.LineBreakMode = LineBreakMode.NoWrap;
			tile1.Children.Add(label1);
			grid.Children.Add(tile1);
			tile2.SetValue(Grid.RowProperty, 0);
			// IsVisible follows Hidden1 directly: this tile shows while Hidden1 is true.
			tile2.SetBinding(VisualElement.IsVisibleProperty, "Hidden1");
			tile2.SetValue(Grid.ColumnProperty, 1);
			tile2.Orientation = StackOrientation.Vertical;
			tile2.VerticalOptions = LayoutOptions.Start;
			tile2.BackgroundColor = Color.White;
			tile2.Padding = new Thickness(0, 15);
			tapGestureRecognizer2.Tapped += this.TapChannel_Tapped;
			tapGestureRecognizer2.CommandParameter = "1";
			tile2.GestureRecognizers.Add(tapGestureRecognizer2);
			image2.SetBinding(Image.SourceProperty, "Icon1");
			image2.Aspect = Aspect.AspectFill;
			image2.WidthRequest = 45;
			image2.HeightRequest = 45;
			image2.HorizontalOptions = LayoutOptions.Center;
			tile2.Children.Add(image2);
			label2.SetBinding(Label.TextProperty, "Name1");
			label2.FontSize = 15;
			label2.HorizontalOptions = LayoutOptions.Center;
			label2.TextColor = Color.Black;
			label2.LineBreakMode = LineBreakMode.NoWrap;
			tile2.Children.Add(label2);
			grid.Children.Add(tile2);
			tile3.SetValue(Grid.RowProperty, 0);
			// Same visibility rule as the second tile, driven by Hidden2.
			tile3.SetBinding(VisualElement.IsVisibleProperty, "Hidden2");
			tile3.SetValue(Grid.ColumnProperty, 2);
			tile3.Orientation = StackOrientation.Vertical;
			tile3.VerticalOptions = LayoutOptions.Start;
			tile3.BackgroundColor = Color.White;
			tile3.Padding = new Thickness(0, 15);
			tapGestureRecognizer3.Tapped += this.TapChannel_Tapped;
			tapGestureRecognizer3.CommandParameter = "2";
			tile3.GestureRecognizers.Add(tapGestureRecognizer3);
			image3.SetBinding(Image.SourceProperty, "Icon2");
			image3.Aspect = Aspect.AspectFill;
			image3.WidthRequest = 45;
			image3.HeightRequest = 45;
			image3.HorizontalOptions = LayoutOptions.Center;
			tile3.Children.Add(image3);
			label3.SetBinding(Label.TextProperty, "Name2");
			label3.FontSize = 15;
			label3.HorizontalOptions = LayoutOptions.Center;
			label3.TextColor = Color.Black;
			label3.LineBreakMode = LineBreakMode.NoWrap;
			tile3.Children.Add(label3);
			grid.Children.Add(tile3);
			var tile4 = new StackLayout();
			var tapGestureRecognizer4 = new TapGestureRecognizer();
			var image4 = new Image();
			var label4 = new Label();
			tile4.SetValue(Grid.RowProperty, 0);
			// Same visibility rule, driven by Hidden3.
			tile4.SetBinding(VisualElement.IsVisibleProperty, "Hidden3");
			tile4.SetValue(Grid.ColumnProperty, 3);
			tile4.Orientation = StackOrientation.Vertical;
			tile4.VerticalOptions = LayoutOptions.Start;
			tile4.BackgroundColor = Color.White;
			tile4.Padding = new Thickness(0, 15);
			tapGestureRecognizer4.Tapped += this.TapChannel_Tapped;
			tapGestureRecognizer4.CommandParameter = "3";
			tile4.GestureRecognizers.Add(tapGestureRecognizer4);
			image4.SetBinding(Image.SourceProperty, "Icon3");
			image4.Aspect = Aspect.AspectFill;
			image4.WidthRequest = 45;
			image4.HeightRequest = 45;
			image4.HorizontalOptions = LayoutOptions.Center;
			tile4.Children.Add(image4);
			label4.SetBinding(Label.TextProperty, "Name3");
			label4.FontSize = 15;
			label4.HorizontalOptions = LayoutOptions.Center;
			label4.TextColor = Color.Black;
			label4.LineBreakMode = LineBreakMode.NoWrap;
			tile4.Children.Add(label4);
			grid.Children.Add(tile4);
			return grid;
		}

        /// <summary>
        /// Builds each project carousel page as a two-column, three-row grid of statistic cells.
        /// With rows of 30, the three rows fill the 90-high carousel exactly.
        /// </summary>
        private sealed class ProjectTemplate {

            internal object LoadDataTemplate() {
                var item = new Grid {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(10, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // Gives the grid its own name scope with itself registered as "item", so name
                // lookups inside the template resolve to this grid.
                var nameScope = new NameScope();
                NameScope.SetNameScope(item, nameScope);
                ((INameScope)nameScope).RegisterName("item", item);
                if (item.StyleId == null)
                    item.StyleId = "item";

                // Two equal star columns, so each cell gets half the carousel width, minus the 10
                // of horizontal padding on each side.
                item.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                item.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                item.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

                // Arguments run column before row, so this call fills the left cell of the top row
                // and the next call fills the right cell.
                AddCell(item, 0, 0, "项目总用地面积", 12, "land_area", 12, "平方米", 12);
                AddCell(item, 1, 0, "计划总投资约", 12, "investment", 12, "万元", 12);
                AddCell(item, 0, 1, "共需征收房屋", 12, "total_residents", 12, "户", 12);
                // This cell uses size 13 for caption, value and unit, while its top-row neighbours
                // use 12.
                AddCell(item, 1, 1, "建筑面积约", 13, "total_area", 13, "平方米", 13);
                AddCell(item, 0, 2, "其中私房征收", 12, "coll_residential", 13, "户", 12);
                AddCell(item, 1, 2, "单位房屋征收", 12, "coll_non_residential", 12, "户", 12);

                return item;
            }

            /// <summary>
            /// Lays out one horizontal cell: a small icon, a fixed caption, the bold red bound
            /// value and a fixed unit label.
            /// </summary>
            private static void AddCell(Grid grid, int column, int row, string caption, double captionSize, string path, double valueSize, string unit, double unitSize) {
                var cell = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Spacing = 0,
                    Margin = new Thickness(3, 0, 0, 0)
                };
                // Grid.SetColumn and Grid.SetRow are called before adding, so the cell lands in
                // its slot without a separate positioning step.
                Grid.SetColumn(cell, column);
                Grid.SetRow(cell, row);

                cell.Children.Add(new Image {
                    Source = ImageSource.FromFile("ic_label.png"),
                    Aspect = Aspect.AspectFit,
                    WidthRequest = 8,
                    HeightRequest = 8,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 2, 0)
                });

                cell.Children.Add(new Label {
                    Text = caption,
                    FontSize = captionSize,
                    TextColor = Color.Black
                });

                var value = new Label {
                    FontSize = valueSize,
                    TextColor = Color.Red,
                    FontAttributes = FontAttributes.Bold
                };
                // The path resolves against the project item this carousel page is bound to.
                value.SetBinding(Label.TextProperty, path);
                cell.Children.Add(value);

                cell.Children.Add(new Label {
                    Text = unit,
                    FontSize = unitSize,
                    TextColor = Color.Black
                });

                grid.Children.Add(cell);
            }
        }

		/// <summary>
		/// Static because it needs no page state. It returns a ViewCell, as ListView item templates
		/// require, while the carousel templates return plain views.
		/// </summary>
		private static object LoadItemTemplate()
		{
			var grid = new Grid
			{
				Padding = new Thickness(10),
				ColumnSpacing = 0,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.Center
			};
			// A fixed 70-wide thumbnail column, followed by two equal star columns for text.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			// The rows split 2:1. With RowHeight 75 and 10 of padding at top and bottom, 55
			// remains: about 36.7 for the title row and 18.3 for the channel and date row.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			// The same placeholder image is used while loading and on error. DownsampleToViewSize
			// decodes the image at the 70x50 view size rather than at full size.
			var thumb = new CachedImage
			{
				LoadingPlaceholder = "ic_thumb_def.png",
				ErrorPlaceholder = "ic_thumb_def.png",
				DownsampleToViewSize = true,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 50,
				WidthRequest = 70,
				BackgroundColor = Color.Transparent,
				Aspect = Aspect.AspectFill
			};
			thumb.SetBinding(CachedImage.SourceProperty, "thumb_name");
			thumb.Transformations.Add(new CornersTransformation
			{
				CornersTransformType = CornerTransformType.AllRounded,
				BottomLeftCornerSize = 0,
				BottomRightCornerSize = 0,
				TopLeftCornerSize = 0,
				TopRightCornerSize = 0
			});
			// The thumbnail spans both rows in the fixed first column.
			Grid.SetRow(thumb, 0);
			Grid.SetColumn(thumb, 0);
			Grid.SetRowSpan(thumb, 2);
			grid.Children.Add(thumb);

			var title = new CLabel
			{
				Margin = new Thickness(10, 0, 0, 0),
				FontSize = 14,
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Start
			};
			title.SetBinding(Label.TextProperty, "title");
			title.SetValue(CLabel.MaxLineProperty, 2);
			// The title spans both star columns of the top row and is capped at two lines through
			// the MaxLine property.
			Grid.SetRow(title, 0);
			Grid.SetColumn(title, 1);
			Grid.SetColumnSpan(title, 2);
			grid.Children.Add(title);

			var channel = new Label
			{
				Margin = new Thickness(10, 0, 0, 0),
				FontSize = 11,
				TextColor = Color.Gray,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.End
			};
			channel.SetBinding(Label.TextProperty, "ChannelStr");
			// The channel text takes the left star column of the bottom row and is truncated at
			// its tail.
			Grid.SetRow(channel, 1);
			Grid.SetColumn(channel, 1);
			grid.Children.Add(channel);

			var date = new Label
			{
				FontSize = 11,
				TextColor = Color.Gray,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.End,
				VerticalTextAlignment = TextAlignment.End
			};
			date.SetBinding(Label.TextProperty, "DateStr");
			// The date takes the right star column, aligned to its end, so it sits flush right
			// opposite the channel text.
			Grid.SetRow(date, 1);
			Grid.SetColumn(date, 2);
			grid.Children.Add(date);

			return new ViewCell { View = grid };
		}
    }
}
