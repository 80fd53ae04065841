using System;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using QuaviTix.Customer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Views
{
	[Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class MainPage : ContentPage
	{
		public MainPage()
		{
			InitializeComponent();
			InitData();
		}

		private void AddTab_Clicked(object sender, System.EventArgs e)
		{
			// Only a null result counts as signed out; any non-null result lets navigation
			// proceed, and a signed-out tap stops here after the toast.
			if (CommonBinData.UserInfoResult == null)
			{
				Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig("请登录!"));
				return;
			}

			(this.BindingContext as MainPageViewModel).NavigationCommand.Execute("AddTaskView");
		}


		private void InitData()
		{
			string[] imageSources = new string[]
			{
				"ioda.png",
				"ralnevan_menu.png",
			};
			
			// The carousel gets plain file names, so each item binds to a string and not to a
			// model object.
			myCarouselView.ItemsSource = imageSources;
		}

		private static object LoadItemTemplate()
		{
			var grid = new Grid
			{
				Padding = new Thickness(10),
				ColumnSpacing = 0,
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.Center
			};
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			// The first row is twice the height of the second, so with two rows the title gets two
			// thirds of the cell height and the channel and date line gets one third.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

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
			// While the bound source loads or fails to load, the same default image is shown.
			thumb.SetBinding(CachedImage.SourceProperty, "thumb_name");
			thumb.Transformations.Add(new CornersTransformation
			{
				CornersTransformType = CornerTransformType.AllRounded,
				BottomLeftCornerSize = 0,
				BottomRightCornerSize = 0,
				TopLeftCornerSize = 0,
				TopRightCornerSize = 0
			});
			Grid.SetRow(thumb, 0);
			Grid.SetColumn(thumb, 0);
			// Spanning both rows keeps the 70-wide thumbnail beside the title and the channel and
			// date line.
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
			Grid.SetRow(title, 0);
			Grid.SetColumn(title, 1);
			// The title spans both star columns, so it can use the width that channel and date
			// share in the row below.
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
			Grid.SetRow(date, 1);
			Grid.SetColumn(date, 2);
			grid.Children.Add(date);

			// Each call builds a new view tree, so no control is shared between rows.
			return new ViewCell { View = grid };
		}
	}
}
