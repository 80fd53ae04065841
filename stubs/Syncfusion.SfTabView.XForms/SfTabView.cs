// Stand-in for Syncfusion's SfTabView (not served here): a row of tab headers that one taps, over
// the selected tab's content.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public enum TabDisplayMode
    {
        Text,
        Image,
        ImageWithText,
        NoHeader,
        ScrollButtons
    }

    public enum SelectionIndicatorPosition
    {
        Top,
        Bottom,
        Fill
    }

    public class SelectionChangedEventArgs : EventArgs
    {
    }

    public class SelectionIndicatorSettings
    {
        public Color Color { get; set; }
        public SelectionIndicatorPosition Position { get; set; }
        public double StrokeThickness { get; set; }
    }

    [ContentProperty(nameof(Content))]
    public class SfTabItem
    {
        public string Title { get; set; }
        public Color TitleFontColor { get; set; }
        public double TitleFontSize { get; set; }
        public FontAttributes TitleFontAttributes { get; set; }
        public Color SelectionColor { get; set; }
        public View Content { get; set; }
    }

    /// <summary>
    /// Headers are plain labels, the selected title in angle brackets, and DisplayMode, colors,
    /// TabHeight, VisibleHeaderCount and SelectionIndicatorSettings are only stored, unlike
    /// Syncfusion's SfTabView, which draws styled headers with a selection indicator.
    /// </summary>
    [ContentProperty(nameof(Items))]
    public class SfTabView : StackLayout
    {
        readonly StackLayout _headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        int _selectedIndex;

        public SfTabView()
        {
            Children.Add(_headers);
            Items.CollectionChanged += (s, e) => Build();
        }

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();
        public int VisibleHeaderCount { get; set; }
        public TabDisplayMode DisplayMode { get; set; }
        public Color TabHeaderBackgroundColor { get; set; }
        public double TabHeight { get; set; }
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set { _selectedIndex = value; Build(); }
        }

        void Build()
        {
            _headers.Children.Clear();
            foreach (var item in Items)
            {
                var index = Items.IndexOf(item);
                var header = new Label { Text = index == _selectedIndex ? $"<{item.Title}>" : item.Title };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => SelectedIndex = index;
                header.GestureRecognizers.Add(tap);
                _headers.Children.Add(header);
                if (item.Content != null && !Children.Contains(item.Content))
                    Children.Add(item.Content);
                if (item.Content != null)
                    item.Content.IsVisible = index == _selectedIndex;
            }
        }
    }
}
