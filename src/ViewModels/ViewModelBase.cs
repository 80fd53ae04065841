/*
 * Common base for the page view models: it keeps the Prism navigation service for subclasses,
 * exposes a bindable Title, and supplies empty virtual navigation and destroy hooks that
 * subclasses override only where needed.
 */
using Prism.Mvvm;
using Prism.Navigation;

namespace QuaviTix.ViewModels
{
    public class ViewModelBase : BindableBase, INavigationAware, INavigatedAware, INavigatingAware, IDestructible
    {
        /// <summary>
        /// Set once in the constructor; subclasses navigate through it.
        /// </summary>
        protected INavigationService NavigationService { get; private set; }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public ViewModelBase(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        #region INavigationAware 方式一

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// Empty here, so an override need not call base.
        /// </summary>
        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
          
        }

        #endregion

        #region INavigatingAware 方式二

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
            
        }

        #endregion

        public virtual void Destroy()
        {
            
        }
    }
}
