// Stand-in for Prism.Forms (not served here): the application base and the page registry.
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterForNavigation<TView>() where TView : Page;
    }
}

namespace Prism
{
    public abstract class PrismApplication : Application, IContainerRegistry
    {
        protected INavigationService NavigationService { get; }

        protected PrismApplication()
        {
            NavigationService = new PageNavigationService(null);
            ModalPopped += (s, e) => PageNavigationService.OnWentBack(e.Modal);
            // Passes the application itself as the registry, where Prism passes its
            // dependency-injection container's registry.
            RegisterTypes(this);
            OnInitialized();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        void IContainerRegistry.RegisterForNavigation<TView>() => PageNavigationService.Pages[typeof(TView).Name] = typeof(TView);
    }
}
