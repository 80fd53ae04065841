/*
 * Shows one channel's content as a list with pull-to-refresh and paging, backed by
 * ContentTabModel. The view builds the model, binds to it and starts loading the first page. It
 * passes list taps and prev/next taps on to public handler fields set by its owner. The model
 * fetches pages from WebApiHelper, replacing the list on page 1 and appending later pages. When
 * check is set, nothing loads unless the selected account is activated.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using Prism.Commands;
using Prism.Mvvm;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;
using MvvmHelpers;
using Xamarin.Forms.Xaml;

namespace QuaviTix.Customer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContentTabView : ContentView
    {
        /// <summary>
        /// These handlers are invoked directly with no null test, so the owner assigns them before
        /// any tap reaches this view.
        /// </summary>
        public ItemTappedEventHandler ItemTapEnventHandler;
        public EventHandler PrevTappedEventHandler;
        public EventHandler NextTappedEventHandler;

        public ContentTabModel model;
        public bool check;
        public ContentTabView(string channelId, bool check, bool next, bool prev)
        {
            InitializeComponent();
            model = new ContentTabModel();
            this.check = check;
            model.channelId = channelId;
            model.check = check;

            BindingContext = model;

            sfListView.ItemTapped += SfListView_ItemTapped;
            pullToRefresh.Refreshing += PullToRefresh_Refreshing;
            // A constructor cannot await, so the first page loads in the background; DoRefresh
            // catches its own failures.
            model.Refresh();
        }

        void PrevTapped(object sender, EventArgs e)
        {
            PrevTappedEventHandler(sender, e);
        }
        void NextTapped(object sender, EventArgs e)
        {
            NextTappedEventHandler(sender, e);
        }

        private void SfListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ItemTapEnventHandler(sender, e);
        }

         private async void PullToRefresh_Refreshing(object sender, EventArgs e)
         {
             // The spinner stays on until page 1 has been fetched again and the list replaced.
             pullToRefresh.IsRefreshing = true;
             await model.Refresh();
             pullToRefresh.IsRefreshing = false;
         }
    }
    public class ContentTabModel : BindableBase
    {
        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }
        public string channelId;
        public ObservableRangeCollection<ContentModel> Items { get; set; } = new ObservableRangeCollection<ContentModel>();
        /// <summary>
        /// Every failure is handled inside, so callers may await it or leave it running.
        /// </summary>
        private async Task DoRefresh(int page)
        {
            try
            {
                ResultContentsModel result = await WebApiHelper.GETContentList(channelId, page);
                // A null result leaves the list as it was, even on page 1.
                if (result != null)
                {
                    if (page == 1)
                    {
                        // Clearing only on page 1 makes a refresh replace the list, while later
                        // pages append to it.
                        Items.Clear();
                    }
                    Items.AddRange(result.Contents, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                }
            }
            catch (Exception e)
            {
                UserDialogs.Instance.Toast(e.Message == null ? "发生错误" : e.Message);
            }
        }
        public bool check;
        public async Task Refresh()
        {
            if (check)
            {
                // A null account and a non-activated account both stop the load.
                if (Global.SelectedAccount?.activated != true)
                    return;
            }
            await DoRefresh(1);
        }

        public DelegateCommand<object> LoadMoreCommand
        {
            get
            {
                // Each read of this property builds a new command instance.
                return new DelegateCommand<object>(async (x) =>
                {
                    if (check)
                    {
                        if (Global.SelectedAccount?.activated != true)
                            return;
                    }
                    // Asks for more only after a full page of 20, and not while a page is still
                    // loading; an empty list or a short last page loads nothing further.
                    if (!IsBusy && Items.Count % 20 == 0 && Items.Count > 0)
                    {
                        IsBusy = true;
                        // Count is a whole multiple of 20 here, so this is Count/20 + 1; with 40
                        // items, (40+19)/20 + 1 = 3.
                        await DoRefresh((Items.Count + 19) / 20 + 1);
                        // DoRefresh swallows its exceptions, so IsBusy is reset after a failed
                        // load as well.
                        IsBusy = false;
                    }

                });
            }
        }
    }
}
