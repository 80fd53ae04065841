// Stand-in for Xam.Plugin.WebView (not served here): a plain stand-in of a web engine. It keeps the
// HTML or address it is given and raises OnContentLoaded; no script is run.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public enum WebViewContentType
    {
        Internet,
        LocalFile,
        StringData
    }

    public class FormsWebView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(FormsWebView),
            propertyChanged: (b, o, n) => ((FormsWebView)b).OnContentLoaded?.Invoke(b, EventArgs.Empty));

        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public WebViewContentType ContentType { get; set; }

        public Dictionary<string, Action<string>> LocalCallbacks { get; } = new Dictionary<string, Action<string>>();

        public event EventHandler OnContentLoaded;

        public void AddLocalCallback(string name, Action<string> callback) => LocalCallbacks[name] = callback;

        public Task<string> InjectJavascriptAsync(string script) => Task.FromResult<string>(null);
    }
}
