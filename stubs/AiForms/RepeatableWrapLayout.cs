// Stand-in for AiForms.Layouts (not served here; the XAML names it in this assembly): one child a
// item from the template; tapping one runs ItemTapCommand with its item.
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace AiForms.Layouts
{
    public class RepeatableWrapLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeatableWrapLayout),
            propertyChanged: (b, o, n) => ((RepeatableWrapLayout)b).Build());
        public static readonly BindableProperty ItemTapCommandProperty = BindableProperty.Create(nameof(ItemTapCommand), typeof(ICommand), typeof(RepeatableWrapLayout));
        public static readonly BindableProperty UniformColumnsProperty = BindableProperty.Create(nameof(UniformColumns), typeof(int), typeof(RepeatableWrapLayout), 0);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public ICommand ItemTapCommand { get => (ICommand)GetValue(ItemTapCommandProperty); set => SetValue(ItemTapCommandProperty, value); }
        public int UniformColumns { get => (int)GetValue(UniformColumnsProperty); set => SetValue(UniformColumnsProperty, value); }
        public DataTemplate ItemTemplate { get; set; }
        public bool IsSquare { get; set; }

        /// <summary>
        /// UniformColumns and IsSquare are ignored here, whereas AiForms lays items out in wrapping
        /// columns.
        /// </summary>
        void Build()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                var child = (View)ItemTemplate.CreateContent();
                child.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) => ItemTapCommand?.Execute(item);
                child.GestureRecognizers.Add(tap);
                Children.Add(child);
            }
        }
    }
}
