// Stand-in for Syncfusion's SfPullToRefresh (not served here): holds the pullable content and
// raises Refreshing when the content is pulled.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    public enum TransitionType
    {
        Push,
        SlideOnTop
    }

    public class SfPullToRefresh : ContentView
    {
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);

        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public View PullableContent { get => Content; set => Content = value; }
        public Color ProgressBackgroundColor { get; set; }
        public Color ProgressStrokeColor { get; set; }
        public double PullingThershold { get; set; }
        public double RefreshContentHeight { get; set; }
        public double RefreshContentThreshold { get; set; }
        public double RefreshContentWidth { get; set; }
        public TransitionType TransitionMode { get; set; }

        public event EventHandler Refreshing;

        /// <summary>
        /// The content was pulled down far enough.
        /// </summary>
        public void Pull()
        {
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
        }
    }
}
