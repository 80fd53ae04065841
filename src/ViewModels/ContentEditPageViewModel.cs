/*
 * Lets the user edit one text value and save it. Navigation supplies the page title, the starting
 * text and a numeric Type. SaveCommand checks that the text is not empty and dispatches on Type.
 * SavePhone sends the text to the web API, copies it into the selected account and that account's
 * local database row, then goes back. Only Type 1 (Type_Phone) has a save path; with any other
 * Type, SaveCommand does nothing after the empty check.
 */
using Acr.UserDialogs;
using QuaviTix.Helper;
using QuaviTix.Models;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using System;

namespace QuaviTix.ViewModels
{
    public class ContentEditPageViewModel : ViewModelBase
    {
        public static int Type_Phone=1;


        INavigationService navigationService;
        public ContentEditPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            this.navigationService = navigationService;
            Title = "编辑";
        }

        string contentTemp;
        string titleTemp;
        int type;
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            parameters.TryGetValue<string>("Title", out titleTemp);
            parameters.TryGetValue<string>("Content", out contentTemp);
            // A missing Type key leaves type at 0, which the switch in SaveCommand does not
            // handle.
            parameters.TryGetValue<int>("Type", out type);
            if (!string.IsNullOrEmpty(titleTemp)) Title = titleTemp;
            if (!string.IsNullOrEmpty(contentTemp))
            {
                // Empty or missing Content leaves the field as it was, so the entry keeps its
                // previous text.
                _editContent = contentTemp;
                RaisePropertyChanged("EditContent");
            }
        }


        private string _editContent;
        public string EditContent
        {
            get { return _editContent; }
            set { SetProperty(ref _editContent, value); }
        }



        private DelegateCommand<object> _SaveCommand;
        public DelegateCommand<object> SaveCommand =>  _SaveCommand ??
                        (_SaveCommand = new DelegateCommand<object>((x) =>
            {
                if (!IsLegal())
                {
                    UserDialogs.Instance.Toast("请输入内容");
                    return;
                }
                switch (type)
                {
                    case 1:
                        SavePhone();
                        break;
                }

               
            }));



        async void SavePhone()
        {
            var loading = UserDialogs.Instance.Loading();
            try
            {
                var isSuc = await WebApiHelper.PUTPhone(_editContent);
                
                loading.Hide();
                // A false reply only hides the dialog; no toast is shown and the page stays open.
                if (isSuc)
                {
                    UserDialogs.Instance.Toast("保存成功");
                    // The in-memory account is changed before the database update, so both hold
                    // the same phone number once the page closes.
                    Global.SelectedAccount.phone = _editContent;
                    Global.db.Update(Global.SelectedAccount);

                    await navigationService.GoBackAsync();

                }
            }
            catch (Exception e)
            {
                loading.Hide();
                var message = e.Message;
                if (string.IsNullOrEmpty(message)) message = "保存失败";
                UserDialogs.Instance.Toast(message);
            }
        }

        bool IsLegal()
        {
            var flag = true;

            // Only null or empty text is rejected; a string of spaces passes.
            if (string.IsNullOrEmpty(_editContent))
            {
                flag = false;
            }

            return flag;
        }


        private DelegateCommand<object> _cleanCommand;
        public DelegateCommand<object> CleanCommand => _cleanCommand ??
                   (_cleanCommand = new DelegateCommand<object>((x) =>
                   {
                       // Going through the setter raises EditContent, so the bound entry clears.
                       EditContent = null;
                   }));


    }
}
