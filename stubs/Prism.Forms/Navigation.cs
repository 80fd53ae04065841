// Stand-in for Prism.Forms (not served here): navigation by registered page names, with the
// view models told of each step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key)
        {
            // A key that is not present makes First throw InvalidOperationException here, whereas
            // Prism's GetValue returns the default value of T.
            var value = _entries.First(e => e.Key == key).Value;
            return value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            if (!ContainsKey(key))
                return false;
            value = GetValue<T>(key);
            return true;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface INavigatedAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware
    {
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task<bool> GoBackAsync(NavigationParameters parameters = null);
    }

    /// <summary>
    /// Navigates from one page, or from the application when the page is null.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        internal static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();

        readonly Page _page;
        static bool replacing;

        public PageNavigationService(Page page)
        {
            _page = page;
        }

        static Application App => Application.Current;

        public async Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            try
            {
                var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                var target = Create(segments, 0);
                var from = App.MainPage == null ? null : Leaf(Top());
                Each(target, p => (p.BindingContext as INavigatingAware)?.OnNavigatingTo(parameters));
                if (name.StartsWith("/") || _page == null || App.MainPage == null)
                {
                    var old = App.MainPage;
                    var oldModals = old == null ? new List<Page>() : old.Navigation.ModalStack.ToList();
                    replacing = true;
                    foreach (var modal in oldModals)
                        await old.Navigation.PopModalAsync(false);
                    replacing = false;
                    App.MainPage = target;
                    foreach (var page in oldModals.Prepend(old).Where(p => p != null))
                        Each(page, Destroy);
                }
                else
                {
                    var navigationPage = FindNavigationPage(_page);
                    if (useModalNavigation == true || navigationPage == null || target is NavigationPage)
                        await App.MainPage.Navigation.PushModalAsync(target, animated);
                    else
                        await navigationPage.PushAsync(target, animated);
                }
                if (from != null)
                    (from.BindingContext as INavigatedAware)?.OnNavigatedFrom(parameters);
                Each(target, p => (p.BindingContext as INavigatedAware)?.OnNavigatedTo(parameters));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"Navigation to {name} failed: {e}");
            }
        }

        /// <summary>
        /// The parameters argument is ignored here, whereas Prism hands the parameters given to
        /// GoBackAsync to OnNavigatedTo of the page shown again.
        /// </summary>
        public async Task<bool> GoBackAsync(NavigationParameters parameters = null)
        {
            var navigationPage = FindNavigationPage(_page);
            if (navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1 && navigationPage.CurrentPage == _page)
            {
                await navigationPage.PopAsync();
                return true;
            }
            var root = (Page)_page;
            while (root.Parent is Page parent)
                root = parent;
            if (App.MainPage.Navigation.ModalStack.Contains(root))
            {
                await App.MainPage.Navigation.PopModalAsync();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The view models of a page taken away and of the page shown again are told, as when the
        /// phone's back key does it.
        /// </summary>
        internal static void OnWentBack(Page removed)
        {
            if (replacing)
                return;
            var shown = Leaf(Top());
            Each(removed, p => (p.BindingContext as INavigatedAware)?.OnNavigatedFrom(new NavigationParameters()));
            (shown?.BindingContext as INavigatedAware)?.OnNavigatedTo(new NavigationParameters());
            Each(removed, Destroy);
        }

        static Page Create(string[] segments, int index)
        {
            if (!Pages.TryGetValue(segments[index], out var type))
                throw new ArgumentException($"{segments[index]} is not registered for navigation");
            if (type == typeof(NavigationPage))
            {
                var navigationPage = new NavigationPage(Create(segments, index + 1));
                navigationPage.Popped += (s, e) => OnWentBack(e.Page);
                return navigationPage;
            }
            return (Page)Activator.CreateInstance(type);
        }

        static Page Top() => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;

        static Page Leaf(Page page)
        {
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
                page = container.CurrentPage;
            return page;
        }

        static NavigationPage FindNavigationPage(Element element)
        {
            while (element != null && !(element is NavigationPage))
                element = element.Parent;
            return (NavigationPage)element;
        }

        /// <summary>
        /// The page itself and all pages it holds: a navigation stack, or the tabs of a tabbed page.
        /// </summary>
        static void Each(Page page, Action<Page> action)
        {
            if (page is NavigationPage navigationPage)
            {
                foreach (var p in navigationPage.Navigation.NavigationStack.ToList())
                    Each(p, action);
                return;
            }
            action(page);
            if (page is MultiPage<Page> multiPage)
                foreach (var child in multiPage.Children)
                    Each(child, action);
        }

        static void Destroy(Page page)
        {
            (page as IDestructible)?.Destroy();
            (page.BindingContext as IDestructible)?.Destroy();
        }
    }
}
