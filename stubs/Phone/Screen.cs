// Stand-in for a phone's screen: prints the top of the page stack as text, with a number on each
// thing one can act on, and takes taps and typing as commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Acr.UserDialogs;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using Stormlion.PhotoBrowser;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Xam.Plugin.WebView.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Screen
    {
        public const string Commands = "show | tap N | type N TEXT | pick N I | swipe N I | pull N | end N | back | answer I | photo PATH | wait TEXT | quit";

        readonly MainLoop _loop;
        readonly TextWriter _out;
        readonly List<object> _targets = new List<object>();
        readonly List<string> _notices = new List<string>();
        Page _shown;

        public Screen(MainLoop loop, TextWriter output)
        {
            _loop = loop;
            _out = output;
            UserDialogs.Instance.Toasted += message => Notice("toast: " + message);
            loop.AfterEach += Appear;
        }

        /// <summary>Prints a passing message, such as a toast, as it comes.</summary>
        public void Notice(string message)
        {
            lock (_notices)
            {
                _notices.Add(message);
                _out.WriteLine(message);
                _out.Flush();
            }
        }

        /// <summary>Reads commands until quit or the end of input.</summary>
        public void Run(TextReader input)
        {
            _out.WriteLine(Render(Command("show")));
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
                _out.WriteLine(Render(Command(line)));
        }

        /// <summary>Carries out one command and answers the screen after it.</summary>
        public string Command(string line)
        {
            var parts = line.Trim().Split(' ', 2);
            var arg = parts.Length > 1 ? parts[1] : "";
            if (parts[0] == "wait")
            {
                var until = DateTime.Now.AddSeconds(15);
                string screen;
                while (!(screen = _loop.Invoke(Render)).Contains(arg) && !NoticesContain(arg) && DateTime.Now < until)
                    Thread.Sleep(100);
                return Notices() + screen;
            }
            lock (_notices)
                _notices.Clear();
            try
            {
                _loop.Invoke(() => { Act(parts[0], arg); return true; });
            }
            catch (Exception e)
            {
                return "! " + e.Message + "\n";
            }
            Thread.Sleep(300);
            return Notices() + _loop.Invoke(Render);
        }

        /// <summary>The screen part of a command's answer; its notices were printed as they came.</summary>
        static string Render(string answer) => answer.Substring(Math.Max(0, answer.IndexOf("====")));

        bool NoticesContain(string text)
        {
            lock (_notices)
                return _notices.Any(n => n.Contains(text));
        }

        string Notices()
        {
            lock (_notices)
                return string.Concat(_notices.Select(n => n + "\n"));
        }

        T Target<T>(string number) where T : class
        {
            var index = int.Parse(number.Split(' ')[0]) - 1;
            return (index >= 0 && index < _targets.Count ? _targets[index] : null) as T
                ?? throw new ArgumentException($"{number.Split(' ')[0]} is not a {typeof(T).Name} on the screen");
        }

        void Act(string command, string arg)
        {
            var rest = arg.Contains(' ') ? arg.Substring(arg.IndexOf(' ') + 1) : "";
            switch (command)
            {
                case "show":
                    break;
                case "tap":
                    Tap(Target<object>(arg));
                    break;
                case "type":
                    var input = Target<Element>(arg);
                    if (input is InputView inputView)
                        inputView.Text = rest;
                    else
                        ((SearchBar)input).Text = rest;
                    break;
                case "pick":
                    Target<Picker>(arg).SelectedIndex = int.Parse(rest);
                    break;
                case "swipe":
                    var carousel = Target<ContentView>(arg);
                    carousel.GetType().GetProperty("Position").SetValue(carousel, int.Parse(rest));
                    break;
                case "pull":
                    var pulled = Target<View>(arg);
                    if (pulled is SfPullToRefresh pullToRefresh)
                    {
                        pullToRefresh.Pull();
                        (pullToRefresh.PullableContent as SfListView)?.Refresh();
                    }
                    else
                        ((ListView)pulled).BeginRefresh();
                    break;
                case "end":
                    var list = Target<View>(arg);
                    if (list is SfListView sfListView)
                        sfListView.LoadMore();
                    else
                    {
                        var listView = (ListView)list;
                        var items = listView.ItemsSource.Cast<object>().ToList();
                        if (items.Count > 0)
                            listView.SendCellAppearing(listView.TemplatedItems[items.Count - 1]);
                    }
                    break;
                case "back":
                    Back();
                    break;
                case "answer":
                    OpenDialog dialog;
                    lock (UserDialogs.Instance.Open)
                    {
                        dialog = UserDialogs.Instance.Open.Last();
                        UserDialogs.Instance.Open.Remove(dialog);
                    }
                    dialog.Options[int.Parse(arg)].Action?.Invoke();
                    break;
                case "photo":
                    CrossMedia.Current.AlbumPhoto = arg;
                    break;
                default:
                    throw new ArgumentException("commands: " + Commands);
            }
        }

        static void Tap(object target)
        {
            switch (target)
            {
                case (View view, TapGestureRecognizer tap):
                    tap.SendTapped(view);
                    break;
                case (ListView listView, int index):
                    listView.NotifyRowTapped(index, null);
                    break;
                case (TabbedPage tabs, Page page):
                    tabs.CurrentPage = page;
                    break;
                case Button button:
                    button.SendClicked();
                    break;
                case SearchBar searchBar:
                    searchBar.OnSearchButtonPressed();
                    break;
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                default:
                    throw new ArgumentException("that cannot be tapped");
            }
        }

        static Page Top()
        {
            var app = Application.Current;
            return app.MainPage?.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
        }

        static Page Leaf(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
                page = container.CurrentPage;
            return page;
        }

        void Back()
        {
            if (PhotoBrowser.Current != null)
                PhotoBrowser.Close();
            else if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            else if (!Top().SendBackButtonPressed() && Application.Current.MainPage.Navigation.ModalStack.Count > 0)
                Application.Current.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>The page now on top appears, and the one it covers disappears.</summary>
        void Appear()
        {
            if (Application.Current?.MainPage == null)
                return;
            var leaf = Leaf(Top());
            if (leaf == _shown)
                return;
            _shown?.SendDisappearing();
            _shown = leaf;
            leaf.SendAppearing();
        }

        string Render()
        {
            _targets.Clear();
            var sb = new StringBuilder();
            var top = Top();
            var leaf = Leaf(top);
            sb.AppendLine($"==== {leaf?.Title} ====");
            for (var page = top; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
            {
                foreach (var item in page.ToolbarItems)
                    sb.AppendLine($"[{Number(item)}] toolbar: {item.Text}");
                if (page is TabbedPage tabs)
                    sb.AppendLine("tabs: " + string.Join("  ", tabs.Children.Select(p => $"[{Number((tabs, p))}] {(p == tabs.CurrentPage ? "*" : "")}{p.Title}")));
            }
            if (leaf is ContentPage contentPage)
                RenderView(contentPage.Content, sb, "");
            foreach (var popup in PopupNavigation.Instance.PopupStack)
            {
                sb.AppendLine("---- popup ----");
                RenderView(popup.Content, sb, "");
            }
            if (PhotoBrowser.Current != null)
            {
                sb.AppendLine("---- photos ----");
                foreach (var photo in PhotoBrowser.Current.Photos)
                    sb.AppendLine($"photo: {photo.URL} {photo.Title}");
            }
            lock (UserDialogs.Instance.Open)
            {
                var dialog = UserDialogs.Instance.Open.LastOrDefault();
                if (dialog != null)
                {
                    sb.AppendLine($"---- {dialog.Title?.Replace("\n", " / ")} ----");
                    if (dialog.Message != null && dialog.Message != dialog.Title)
                        sb.AppendLine(dialog.Message);
                    for (var i = 0; i < dialog.Options.Count; i++)
                        sb.AppendLine($"(answer {i}) {dialog.Options[i].Text}");
                }
            }
            lock (UserDialogs.Instance.Loadings)
                if (UserDialogs.Instance.Loadings.Count > 0)
                    sb.AppendLine("(loading)");
            return sb.ToString();
        }

        int Number(object target)
        {
            _targets.Add(target);
            return _targets.Count;
        }

        void RenderView(Element element, StringBuilder sb, string indent)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            var prefix = tap != null ? $"[{Number((element, tap))}] " : "";
            if (tap != null && IsPlain(element))
            {
                sb.AppendLine(indent + prefix + (Texts(element) is var text && text.Length > 0 ? text : ImageText(element) ?? "(tap)"));
                return;
            }
            if (element is StackLayout stack && stack.Orientation == StackOrientation.Horizontal && IsPlain(stack))
            {
                var line = string.Join(" ", stack.Children.Select(Texts).Where(t => t.Length > 0));
                if (line.Length > 0)
                    sb.AppendLine(indent + line);
                return;
            }
            switch (element)
            {
                case Label label:
                    var value = label.Text ?? label.FormattedText?.ToString();
                    if (!string.IsNullOrWhiteSpace(value))
                        sb.AppendLine(indent + prefix + value.Replace("\n", " / "));
                    return;
                case Entry entry:
                    sb.AppendLine($"{indent}[{Number(entry)}] entry: {(entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? "***" : entry.Text)} ({entry.Placeholder})");
                    return;
                case Editor editor:
                    sb.AppendLine($"{indent}[{Number(editor)}] editor: {editor.Text} ({editor.Placeholder})");
                    return;
                case SearchBar searchBar:
                    sb.AppendLine($"{indent}[{Number(searchBar)}] search: {searchBar.Text} ({searchBar.Placeholder})");
                    return;
                case Button button:
                    sb.AppendLine($"{indent}[{Number(button)}] button: {button.Text}");
                    return;
                case Picker picker:
                    var options = picker.Items.Count > 0 ? picker.Items.Cast<object>() : (picker.ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>());
                    sb.AppendLine($"{indent}[{Number(picker)}] picker {picker.Title}: {(picker.SelectedIndex >= 0 ? options.ElementAtOrDefault(picker.SelectedIndex) : "-")} | " + string.Join(" ", options.Select((o, i) => $"{i}={o}")));
                    return;
                case CheckBox checkBox:
                    sb.AppendLine(indent + prefix + (checkBox.IsChecked ? "[x]" : "[ ]"));
                    return;
                case Switch toggle:
                    sb.AppendLine(indent + prefix + (toggle.IsToggled ? "(on)" : "(off)"));
                    return;
                case Image _:
                    if (tap != null)
                        sb.AppendLine(indent + prefix + "(image)");
                    return;
                case FormsWebView formsWebView:
                    sb.AppendLine(indent + "web: " + PlainText(formsWebView.Source));
                    return;
                case WebView webView:
                    sb.AppendLine(indent + "web: " + (webView.Source is UrlWebViewSource url ? url.Url : PlainText((webView.Source as HtmlWebViewSource)?.Html)));
                    return;
                case SfPdfViewer pdf:
                    var stream = pdf.InputFileStream;
                    if (stream != null)
                    {
                        var head = new byte[Math.Min(8, stream.Length)];
                        stream.Position = 0;
                        stream.Read(head, 0, head.Length);
                        stream.Position = 0;
                        sb.AppendLine($"{indent}pdf: {stream.Length} bytes, starts {Encoding.ASCII.GetString(head)}");
                    }
                    else
                        sb.AppendLine(indent + "pdf: (none)");
                    return;
                case ListView listView:
                    sb.AppendLine($"{indent}[{Number(listView)}] list");
                    RenderView(listView.Header as View, sb, indent);
                    var items = listView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                    for (var i = 0; i < items.Count; i++)
                    {
                        var cell = listView.TemplatedItems[i];
                        var row = (cell as ViewCell)?.View;
                        var rowNumber = Number((listView, i));
                        if (row == null)
                            sb.AppendLine($"{indent}  [{rowNumber}] {(cell as TextCell)?.Text}");
                        else if (IsPlain(row))
                            sb.AppendLine($"{indent}  [{rowNumber}] {(Texts(row) is var text && text.Length > 0 ? text : ImageText(row))}");
                        else
                        {
                            sb.AppendLine($"{indent}  [{rowNumber}] row");
                            RenderView(row, sb, indent + "    ");
                        }
                    }
                    return;
                case SfListView sfListView:
                    sb.AppendLine($"{indent}[{Number(sfListView)}] list");
                    break;
                case SfPullToRefresh pullToRefresh:
                    sb.AppendLine($"{indent}[{Number(pullToRefresh)}] pull to refresh");
                    break;
            }
            if (element.GetType().Name == "CarouselViewControl")
            {
                dynamic carousel = element;
                sb.AppendLine($"{indent}[{Number(element)}] carousel {carousel.Position + 1}/{carousel.Count}");
            }
            else if (tap != null)
                sb.AppendLine(indent + prefix + "▸");
            var inner = tap != null ? indent + "  " : indent;
            switch (element)
            {
                case Layout<View> layout:
                    foreach (var child in layout.Children.ToList())
                        RenderView(child, sb, inner);
                    break;
                case ContentView contentView:
                    RenderView(contentView.Content, sb, inner);
                    break;
                case ScrollView scrollView:
                    RenderView(scrollView.Content, sb, inner);
                    break;
            }
        }

        /// <summary>A view that holds only text and pictures, nothing else to act on.</summary>
        static bool IsPlain(Element element)
        {
            switch (element)
            {
                case Label _:
                case Image _:
                case BoxView _:
                    return true;
                case Layout<View> layout:
                    return layout.Children.All(c => !(c is View v && v.GestureRecognizers.Count > 0) && IsPlain(c));
                case ContentView contentView:
                    return contentView.GetType().Name != "CarouselViewControl" && (contentView.Content == null || IsPlain(contentView.Content));
                default:
                    return false;
            }
        }

        /// <summary>The first picture in a view, with its address when it has one.</summary>
        static string ImageText(Element element)
        {
            var image = element as Image ?? (element as IElementController)?.LogicalChildren.Select(ImageText).FirstOrDefault(t => t != null) as object;
            if (image is string text)
                return text;
            return image is Image picture ? $"(image{((picture.Source as UriImageSource)?.Uri is Uri uri ? " " + uri : "")})" : null;
        }

        static string Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return "";
            switch (element)
            {
                case Label label:
                    return (label.Text ?? label.FormattedText?.ToString() ?? "").Replace("\n", " / ");
                case Layout<View> layout:
                    return string.Join(" | ", layout.Children.Select(Texts).Where(t => t.Length > 0));
                case ContentView contentView:
                    return Texts(contentView.Content);
                default:
                    return "";
            }
        }

        static string PlainText(string html) =>
            html == null ? "" : Regex.Replace(Regex.Replace(html, "<(style|script)[^>]*>.*?</\\1>|<[^>]+>", " ", RegexOptions.Singleline), "\\s+", " ").Trim();
    }
}
