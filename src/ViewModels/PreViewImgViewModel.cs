/*
 * Page view model that keeps no state and only hands the navigation service to its base.
 */
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace QuaviTix.ViewModels
{
    public class PreViewImgViewModel : ViewModelBase
    {
        public PreViewImgViewModel(INavigationService navigationService) : base(navigationService)
        {
           
        }
    }
}
