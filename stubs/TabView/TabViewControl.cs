// Stand-in for Xam.Plugin.TabView (not served here; the XAML names it in this assembly): a row of
// tab headers that one taps, over the selected tab's content.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Xam.Plugin.TabView
{
    public class TabItem
    {
        public TabItem()
        {
        }

        /// <summary>
        /// headerIcon is ignored here, so no tab gets an icon, unlike the plugin's TabItem.
        /// </summary>
        public TabItem(string headerText, View content, ImageSource headerIcon = null)
        {
            HeaderText = headerText;
            Content = content;
        }

        public string HeaderText { get; set; }
        public View Content { get; set; }
    }

    public class TabViewControl : StackLayout
    {
        public static readonly BindableProperty SelectedTabIndexProperty = BindableProperty.Create(nameof(SelectedTabIndex), typeof(int), typeof(TabViewControl), 0,
            propertyChanged: (b, o, n) => ((TabViewControl)b).Build());

        readonly StackLayout _headers = new StackLayout { Orientation = StackOrientation.Horizontal };

        public TabViewControl()
        {
            Children.Add(_headers);
            ItemSource.CollectionChanged += (s, e) => Build();
        }

        public ObservableCollection<TabItem> ItemSource { get; } = new ObservableCollection<TabItem>();
        public int SelectedTabIndex { get => (int)GetValue(SelectedTabIndexProperty); set => SetValue(SelectedTabIndexProperty, value); }
        public Color HeaderBackgroundColor { get; set; }
        public Color HeaderSelectionTextColor { get; set; }
        public Color HeaderSelectionUnderlineColor { get; set; }
        public double HeaderSelectionUnderlineThickness { get; set; }
        public Color HeaderTabTextColor { get; set; }
        public FontAttributes HeaderTabTextFontAttributes { get; set; }
        public double HeaderTabTextFontSize { get; set; }
        public bool ShowArrows { get; set; }

        /// <summary>
        /// Header colors, fonts, underline and ShowArrows are only stored; headers are plain labels
        /// with the selected text in angle brackets.
        /// </summary>
        void Build()
        {
            _headers.Children.Clear();
            foreach (var item in ItemSource)
            {
                var index = ItemSource.IndexOf(item);
                var header = new Label { Text = index == SelectedTabIndex ? $"<{item.HeaderText}>" : item.HeaderText };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => SelectedTabIndex = index;
                header.GestureRecognizers.Add(tap);
                _headers.Children.Add(header);
                if (!Children.Contains(item.Content))
                    Children.Add(item.Content);
                item.Content.IsVisible = index == SelectedTabIndex;
            }
        }
    }
}
