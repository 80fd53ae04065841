/*
 * Backs the page that shows a web address. On navigation it reads Url and an optional Title from
 * the parameters, and it keeps "详情" when no title is given. It raises a change notice for Url
 * itself because Url is a plain auto-property. HtmlSource is a bindable string that nothing in
 * this class assigns.
 */
using MvvmHelpers;
using Prism.Commands;
using QuaviTix.Models;
using Prism.Navigation;
using QuaviTix.Helper;
using Acr.UserDialogs;
using System.Runtime.InteropServices.ComTypes;

namespace QuaviTix.ViewModels
{
    public class WebViewPageViewModel : ViewModelBase
    {
        public string Url { get; set; }
        string titleTemp;

        private string _htmlSource;
        public WebViewPageViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            Title = "详情";
        }
 
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            parameters.TryGetValue("Title", out titleTemp);
            Url = parameters.GetValue<string>("Url");
            if (!string.IsNullOrEmpty(titleTemp))
            {
                Title = titleTemp;
            }
            // Url has no notifying setter, so without this notice a view already bound to it would
            // not see the new address.
            RaisePropertyChanged("Url");

        }
        public string HtmlSource
        {
            get { return _htmlSource; }
            set { SetProperty(ref _htmlSource, value); }
        }




    }
}
