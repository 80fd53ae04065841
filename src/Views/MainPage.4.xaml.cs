namespace QuaviTix.Views
{
	using System;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : global::Xamarin.Forms.ContentPage
	{
		/// <summary>
		/// Builds one list row: four equal tiles, each an icon over a caption, bound to the row's
		/// item. The return type is object, the shape a DataTemplate load function takes.
		/// </summary>
		private global::System.Object LoadChannelTemplate() {
			var column1 = new global::Xamarin.Forms.ColumnDefinition();
			var column2 = new global::Xamarin.Forms.ColumnDefinition();
			var column3 = new global::Xamarin.Forms.ColumnDefinition();
			var column4 = new global::Xamarin.Forms.ColumnDefinition();
			var horizontalStackLayout1 = new global::Xamarin.Forms.StackLayout();
			var tapGestureRecognizer1 = new global::Xamarin.Forms.TapGestureRecognizer();
			var image1 = new global::Xamarin.Forms.Image();
			var label1 = new global::Xamarin.Forms.Label();
			var horizontalStackLayout2 = new global::Xamarin.Forms.StackLayout();
			var tapGestureRecognizer2 = new global::Xamarin.Forms.TapGestureRecognizer();
			var image2 = new global::Xamarin.Forms.Image();
			var label2 = new global::Xamarin.Forms.Label();
			var horizontalStackLayout3 = new global::Xamarin.Forms.StackLayout();
			var tapGestureRecognizer3 = new global::Xamarin.Forms.TapGestureRecognizer();
			var image3 = new global::Xamarin.Forms.Image();
			var label3 = new global::Xamarin.Forms.Label();
			var _Grid1 = new global::Xamarin.Forms.Grid();
			_Grid1.StyleId = "item";
			// Zero spacing lets the white tiles sit edge to edge with no gap between columns.
			_Grid1.ColumnSpacing = 0.0;
			_Grid1.RowSpacing = 0.0;
			// Four star columns of weight 1 share the row width equally. On a 360-wide row, each
			// tile is 90 wide.
			column1.Width = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star);
			_Grid1.ColumnDefinitions.Add(column1);
			column2.Width = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star);
			_Grid1.ColumnDefinitions.Add(column2);
			column3.Width = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star);
			_Grid1.ColumnDefinitions.Add(column3);
			column4.Width = new global::Xamarin.Forms.GridLength(1, global::Xamarin.Forms.GridUnitType.Star);
			_Grid1.ColumnDefinitions.Add(column4);
			var row1 = new global::Xamarin.Forms.RowDefinition();
			// The row has a fixed height of 100. The tile's 15 top and 15 bottom padding plus the
			// 45-unit icon use 75, which leaves 25 for the caption.
			row1.Height = new global::Xamarin.Forms.GridLength(100);
			_Grid1.RowDefinitions.Add(row1);
			horizontalStackLayout1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
			horizontalStackLayout1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
			horizontalStackLayout1.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
			// Start makes the white tile only as tall as its content instead of filling the
			// 100-unit row.
			horizontalStackLayout1.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
			horizontalStackLayout1.BackgroundColor = global::Xamarin.Forms.Color.White;
			horizontalStackLayout1.Padding = new global::Xamarin.Forms.Thickness(0, 15);
			// All four tiles share this handler and are told apart only by CommandParameter. It is
			// the column index as a string ("0" to "3"), so the handler receives a string, not an
			// int.
			tapGestureRecognizer1.Tapped += this.TapChannel_Tapped;
			tapGestureRecognizer1.CommandParameter = "0";
			horizontalStackLayout1.GestureRecognizers.Add(tapGestureRecognizer1);
			// The first tile binds the bare names Icon and Name. Tiles 2 to 4 add the suffix 1, 2
			// or 3, one less than their position. The first tile has no visibility binding, so it
			// is always shown.
			image1.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "Icon");
			image1.Aspect = global::Xamarin.Forms.Aspect.AspectFill;
			image1.WidthRequest = 45;
			image1.HeightRequest = 45;
			image1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
			horizontalStackLayout1.Children.Add(image1);
			label1.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Name");
			label1.FontSize = 15;
			label1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
			label1.TextColor = global::Xamarin.Forms.Color.Black;
			// NoWrap keeps the caption on one line, so a long name cannot push the tile past the
			// fixed row height.
			label1.LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap;
			horizontalStackLayout1.Children.Add(label1);
			_Grid1.Children.Add(horizontalStackLayout1);
			horizontalStackLayout2.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
			// Tile visibility follows Hidden1 on the item. When this tile is not shown, its star
			// column keeps its width, so the other tiles stay in place rather than closing up.
			horizontalStackLayout2.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "Hidden1");
			horizontalStackLayout2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
			horizontalStackLayout2.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
			horizontalStackLayout2.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
			horizontalStackLayout2.BackgroundColor = global::Xamarin.Forms.Color.White;
			horizontalStackLayout2.Padding = new global::Xamarin.Forms.Thickness(0, 15);
			tapGestureRecognizer2.Tapped += this.TapChannel_Tapped;
			tapGestureRecognizer2.CommandParameter = "1";
			horizontalStackLayout2.GestureRecognizers.Add(tapGestureRecognizer2);
			image2.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "Icon1");
			image2.Aspect = global::Xamarin.Forms.Aspect.AspectFill;
			image2.WidthRequest = 45;
			image2.HeightRequest = 45;
			image2.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
			horizontalStackLayout2.Children.Add(image2);
			label2.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Name1");
			label2.FontSize = 15;
			label2.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
			label2.TextColor = global::Xamarin.Forms.Color.Black;
			label2.LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap;
			horizontalStackLayout2.Children.Add(label2);
			_Grid1.Children.Add(horizontalStackLayout2);
			horizontalStackLayout3.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
			// Hidden2 drives the third tile the same way Hidden1 drives the second.
			horizontalStackLayout3.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "Hidden2");
			horizontalStackLayout3.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
			horizontalStackLayout3.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
			horizontalStackLayout3.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
			horizontalStackLayout3.BackgroundColor = global::Xamarin.Forms.Color.White;
			horizontalStackLayout3.Padding = new global::Xamarin.Forms.Thickness(0, 15);
			tapGestureRecognizer3.Tapped += this.TapChannel_Tapped;
			tapGestureRecognizer3.CommandParameter = "2";
			horizontalStackLayout3.GestureRecognizers.Add(tapGestureRecognizer3);
			image3.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "Icon2");
			image3.Aspect = global::Xamarin.Forms.Aspect.AspectFill;
			image3.WidthRequest = 45;
			image3.HeightRequest = 45;
			image3.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
			horizontalStackLayout3.Children.Add(image3);
			label3.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Name2");
			label3.FontSize = 15;
			label3.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
			label3.TextColor = global::Xamarin.Forms.Color.Black;
			label3.LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap;
			horizontalStackLayout3.Children.Add(label3);
			_Grid1.Children.Add(horizontalStackLayout3);
			var horizontalStackLayout4 = new global::Xamarin.Forms.StackLayout();
			var tapGestureRecognizer4 = new global::Xamarin.Forms.TapGestureRecognizer();
			var image4 = new global::Xamarin.Forms.Image();
			var label4 = new global::Xamarin.Forms.Label();
			horizontalStackLayout4.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
			// Hidden3 drives the fourth tile, the last one, in column 3.
			horizontalStackLayout4.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "Hidden3");
			horizontalStackLayout4.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
			horizontalStackLayout4.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
			horizontalStackLayout4.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start;
			horizontalStackLayout4.BackgroundColor = global::Xamarin.Forms.Color.White;
			horizontalStackLayout4.Padding = new global::Xamarin.Forms.Thickness(0, 15);
			tapGestureRecognizer4.Tapped += this.TapChannel_Tapped;
			tapGestureRecognizer4.CommandParameter = "3";
			horizontalStackLayout4.GestureRecognizers.Add(tapGestureRecognizer4);
			image4.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "Icon3");
			image4.Aspect = global::Xamarin.Forms.Aspect.AspectFill;
			image4.WidthRequest = 45;
			image4.HeightRequest = 45;
			image4.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
			horizontalStackLayout4.Children.Add(image4);
			label4.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Name3");
			label4.FontSize = 15;
			label4.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center;
			label4.TextColor = global::Xamarin.Forms.Color.Black;
			label4.LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap;
			horizontalStackLayout4.Children.Add(label4);
			_Grid1.Children.Add(horizontalStackLayout4);
			return _Grid1;
		}
	}
}
