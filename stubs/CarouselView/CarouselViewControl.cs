// Stand-in for CarouselView.FormsPlugin (not served here; the XAML names it in this assembly):
// shows the item at Position, a view item as it is, else through ItemTemplate.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public enum IndicatorsShape
    {
        Circle,
        Square
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl),
            propertyChanged: (b, o, n) =>
            {
                var carousel = (CarouselViewControl)b;
                if (o is INotifyCollectionChanged oldItems)
                    oldItems.CollectionChanged -= carousel.OnCollectionChanged;
                if (n is INotifyCollectionChanged newItems)
                    newItems.CollectionChanged += carousel.OnCollectionChanged;
                carousel.Show();
            });
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).Show());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
        public DataTemplate ItemTemplate { get; set; }
        public CarouselViewOrientation Orientation { get; set; }
        public bool ShowArrows { get; set; }
        public bool ShowIndicators { get; set; }
        public IndicatorsShape IndicatorsShape { get; set; }
        public Color IndicatorsTintColor { get; set; }
        public Color CurrentPageIndicatorTintColor { get; set; }

        public int Count => ItemsSource?.Cast<object>().Count() ?? 0;

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Show();

        /// <summary>
        /// This stub draws no arrows or indicators and ignores Orientation, while the plugin draws
        /// them and lets one swipe.
        /// </summary>
        void Show()
        {
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(Position);
            if (item == null || item is View)
            {
                Content = (View)item;
                return;
            }
            var content = ItemTemplate?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item.ToString() };
            view.BindingContext = item;
            Content = view;
        }
    }
}
