using System.Linq;
using Prism;
using Prism.Ioc;
using QuaviTix.Interface;
using QuaviTix.Models;
using QuaviTix.Views;
using SQLite;
using Xamarin.Forms;

namespace QuaviTix
{
    /// <summary>
    /// The app's start: opens the local database and shows the main tabs for a stored account, or
    /// the login page when none is stored.
    /// </summary>
    public class App : PrismApplication
    {
        protected override async void OnInitialized()
        {
            // The database is opened before anything reads Global.db. SQLite creates the file when
            // it is missing.
            Global.db = new SQLiteConnection(DependencyService.Get<IFileHelper>().GetLocalPath("data", "quavitix.db3"));
            // sqlite-net creates the table when it is missing and otherwise adds any new columns,
            // so rows kept from an earlier schema stay readable.
            Global.db.CreateTable<SiteAccount>();

            // Any stored row counts as signed in. With several rows, only the first that SQLite
            // returns is used.
            var account = Global.db.Table<SiteAccount>().FirstOrDefault();
            if (account != null)
            {
                // Both are set before navigating, so the first page already sees the account and
                // its project.
                Global.SelectedAccount = account;
                Global.SelectedProject = account.projectId;
                // The tabs sit inside a NavigationPage so that pages opened from them get a back
                // stack.
                await NavigationService.NavigateAsync("NavigationPage/TabPage");
            }
            else
            {
                await NavigationService.NavigateAsync("NavigationPage/LoginPage");
            }
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // A page must be registered here to be reached by name. Prism keys it by class name,
            // as in "NavigationPage/LoginPage", and a name that is not registered fails
            // navigation.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<TabPage>();
            containerRegistry.RegisterForNavigation<LoginPage>();
            containerRegistry.RegisterForNavigation<RegisterPage>();
            containerRegistry.RegisterForNavigation<RegisterChoose>();
            containerRegistry.RegisterForNavigation<ListNomalPage>();
            containerRegistry.RegisterForNavigation<ContentTabPage>();
            containerRegistry.RegisterForNavigation<NormalDetailPage>();
            containerRegistry.RegisterForNavigation<PdfViewPage>();
            containerRegistry.RegisterForNavigation<WebViewPage>();
            containerRegistry.RegisterForNavigation<FeedbackCreatePage>();
            containerRegistry.RegisterForNavigation<FeedBackListPage>();
            containerRegistry.RegisterForNavigation<FeedbackDetailPage>();
            containerRegistry.RegisterForNavigation<ContentCommentDetail>();
            containerRegistry.RegisterForNavigation<ContentEditPage>();
            containerRegistry.RegisterForNavigation<ProfileEditPage>();
            containerRegistry.RegisterForNavigation<ProjectListPage>();
            containerRegistry.RegisterForNavigation<ProjectDetailPage>();
            containerRegistry.RegisterForNavigation<ProjectSignListPage>();
            containerRegistry.RegisterForNavigation<HouseTabPage>();
            containerRegistry.RegisterForNavigation<HouseDetailPage>();
            containerRegistry.RegisterForNavigation<CollListPage>();
            containerRegistry.RegisterForNavigation<CollBackListPage>();
            containerRegistry.RegisterForNavigation<SolicitationDetailPage>();
            containerRegistry.RegisterForNavigation<VoteListPage>();
        }
    }
}
