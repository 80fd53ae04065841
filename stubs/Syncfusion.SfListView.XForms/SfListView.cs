// Stand-in for Syncfusion's SfListView (not served here): realises one row per item from the
// template and hands taps and the wish for more rows to the app.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class ItemTappedEventArgs : EventArgs
    {
        public object ItemData { get; set; }
        public object Item => ItemData;
    }

    public delegate void ItemTappedEventHandler(object sender, ItemTappedEventArgs e);

    public enum LoadMoreOption
    {
        None,
        Manual,
        Auto
    }

    public enum AutoFitMode
    {
        None,
        Height
    }

    /// <summary>
    /// Every row is rebuilt on each change of source, template or collection, and ItemSize,
    /// ItemSpacing, AutoFitMode, LoadMoreOption and IsBusy are only stored; Syncfusion's SfListView
    /// virtualizes its rows and uses these for layout and its load-more indicator.
    /// </summary>
    public class SfListView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView),
            propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView));
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView));
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
        public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public DataTemplate ItemTemplate { get => _itemTemplate; set { _itemTemplate = value; OnCollectionChanged(this, null); } }
        public View Header { get; set; }
        public LoadMoreOption LoadMoreOption { get; set; }
        public AutoFitMode AutoFitMode { get; set; }
        public double ItemSize { get; set; }
        public Thickness ItemSpacing { get; set; }

        DataTemplate _itemTemplate;

        public event ItemTappedEventHandler ItemTapped;
        public event EventHandler<ItemTappedEventArgs> ItemAppearing;
        public event EventHandler Refreshing;

        void OnItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null)
                oldItems.CollectionChanged -= OnCollectionChanged;
            if (newItems != null)
                newItems.CollectionChanged += OnCollectionChanged;
            OnCollectionChanged(this, null);
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Children.Clear();
            if (Header != null)
                Children.Add(Header);
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                var row = content as View ?? ((ViewCell)content).View;
                row.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, args) => Tap(item);
                row.GestureRecognizers.Add(tap);
                Children.Add(row);
            }
        }

        void Tap(object item)
        {
            var args = new ItemTappedEventArgs { ItemData = item };
            ItemTapped?.Invoke(this, args);
            if (TapCommand != null && TapCommand.CanExecute(args))
                TapCommand.Execute(args);
        }

        /// <summary>
        /// The list was pulled down.
        /// </summary>
        public void Refresh() => Refreshing?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The list was scrolled to its end: it asks for the next rows.
        /// </summary>
        public void LoadMore()
        {
            // The end is reached only through this call, which raises ItemAppearing for the last
            // item alone, whereas Syncfusion's list raises it for each row scrolling into view.
            var last = ItemsSource?.Cast<object>().LastOrDefault();
            if (last != null)
                ItemAppearing?.Invoke(this, new ItemTappedEventArgs { ItemData = last });
            if (LoadMoreCommand != null && LoadMoreCommand.CanExecute(this))
                LoadMoreCommand.Execute(this);
        }
    }
}
