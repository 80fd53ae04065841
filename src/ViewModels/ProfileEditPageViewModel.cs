/*
 * Lets the signed-in account edit its name, ID number, avatar and ID-card front and back photos.
 * Tapping the avatar or a card opens a camera-or-album sheet and records the slot (0 avatar, 1
 * front, 2 back). The chosen image is uploaded at once, and its returned key and picture URL are
 * kept for that slot. Saving validates the form and posts the changed name and ID number with any
 * new upload keys. It then copies the new values into Global.SelectedAccount, writes it to the
 * local database and navigates back. One loading dialog, created hidden, is shared by uploads and
 * saving.
 */
using Acr.UserDialogs;
using QuaviTix.Models;
using Prism.Commands;
using System;
using System.IO;
using QuaviTix.Helper;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using Xamarin.Forms;
using QuaviTix.Interface;

namespace QuaviTix.ViewModels
{
    public class ProfileEditPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once with show: false. Callers check IsShowing before Show or Hide, so uploads
        /// and saves reuse the same dialog.
        /// </summary>
        private IProgressDialog loading;
        private INavigationService navigationService;
        /// <summary>
        /// Stamp of the last accepted tap in ShowChooseDialog. It starts at 0 and is only replaced
        /// by a larger stamp, so it is never negative.
        /// </summary>
        private double oldStamp = 0;

        public ProfileEditPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            this.navigationService = navigationService;
            Title = "我的设置";

            loading = UserDialogs.Instance.Loading(show: false);

            // The fields are set directly rather than through the properties, so each binding is
            // notified explicitly below. The form starts from the shared account, and an empty
            // avatar becomes the bundled default image name.
            _user = Global.SelectedAccount;
            if (_user != null && String.IsNullOrEmpty(_user.avatar))
            {
                _user.avatar = "ic_default.png";
            }

            _avatar = _user.avatar;
            _card1 = _user.photo_front;
            _card2 = _user.photo_back;
            _cardEntry = _user.id_no;
            _nameEntry = _user.name;

            RaisePropertyChanged("Card1");
            RaisePropertyChanged("Card2");
            RaisePropertyChanged("Avatar");
            RaisePropertyChanged("CardEntry");
            RaisePropertyChanged("NameEntry");
        }

        private SiteAccount _user;
        public SiteAccount User
        {
            get { return _user; }
            set { SetProperty(ref _user, value); }
        }

        private string _cardEntry;
        public string CardEntry
        {
            get { return _cardEntry; }
            set { SetProperty(ref _cardEntry, value); }
        }

        private string _nameEntry;
        public string NameEntry
        {
            get { return _nameEntry; }
            set { SetProperty(ref _nameEntry, value); }
        }

        private string _avatar;
        public string Avatar
        {
            get { return _avatar; }
            set { SetProperty(ref _avatar, value); }
        }

        private string _card1;
        public string Card1
        {
            get { return _card1; }
            set { SetProperty(ref _card1, value); }
        }

        private string _card2;
        public string Card2
        {
            get { return _card2; }
            set { SetProperty(ref _card2, value); }
        }

        /// <summary>
        /// Card1Visible reads only _card1, not its own field. It is true while the front photo is
        /// null and turns false once it holds any string, including the empty string set when an
        /// upload starts. Raising Card1Visible makes the binding read it again.
        /// </summary>
        private bool _card1Visible;
        public bool Card1Visible
        {
            get { return _card1 == null; }
            set { SetProperty(ref _card1Visible, value); }
        }

        private bool _card2Visible;
        public bool Card2Visible
        {
            get { return _card2 == null; }
            set { SetProperty(ref _card2Visible, value); }
        }

        /// <summary>
        /// Slot the next picked or taken picture belongs to: 0 avatar, 1 card front, 2 card back.
        /// It is set by ShowChooseDialog and read by SelectPicture, TakePhoto and DoUpload.
        /// </summary>
        private int currentType = 0;

        /// <summary>
        /// Opens the take-photo / pick-from-album sheet for a slot only if the stamp has moved more
        /// than 3 past the last accepted tap. A quicker second tap does nothing and keeps the
        /// previous slot.
        /// </summary>
        private void ShowChooseDialog(int type)
        {
            double stamp = 0;
            // If GetTimeStamp throws, stamp stays 0. Because oldStamp is never negative, 0 -
            // oldStamp is never above 3, so the sheet does not open.
            try
            {
                stamp = BaseHelper.GetTimeStamp(true);
            }
            catch (Exception)
            {
            }
            if (stamp - oldStamp > 3)
            {
                currentType = type;
                oldStamp = stamp;
                ActionSheetConfig config = new ActionSheetConfig();
                config.Add("拍照", () =>
                {
                    TakePhoto();
                });
                config.Add("从相册选择", () =>
                {
                    SelectPicture();
                });
                config.SetCancel("取消", () =>
                {

                });
                UserDialogs.Instance.ActionSheet(config);
            }
        }

        private DelegateCommand _avatarCommand;
        public DelegateCommand AvatarCommand
        {
            get
            {
                return _avatarCommand ?? (_avatarCommand = new DelegateCommand(() =>
                {
                    ShowChooseDialog(0);
                }));
            }
        }

        private DelegateCommand<object> _cardCommand;
        public DelegateCommand<object> CardCommand
        {
            get
            {
                return _cardCommand ?? (_cardCommand = new DelegateCommand<object>((x) =>
                {
                    // The command parameter is the card slot as a string. Anything other than "1"
                    // or "2", including null, is ignored.
                    switch (x as string)
                    {
                        case "1":
                            ShowChooseDialog(1);
                            break;
                        case "2":
                            ShowChooseDialog(2);
                            break;
                    }
                }));
            }
        }

        private DelegateCommand _saveCommand;
        /// <summary>
        /// Upload keys and picture URLs from DoUpload, one pair per slot. They stay null until that
        /// slot is uploaded during this page's life, so the save call gets null for untouched
        /// images.
        /// </summary>
        private string avatarKey;
        private string cardFrontKey;
        private string cardBackKey;
        private string avatarUrl;
        private string cardFrontUrl;
        private string cardBackUrl;

        public DelegateCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new DelegateCommand(async () =>
                {
                    // Validation shows its own toast, so a failed check returns before the loading
                    // dialog appears.
                    if (!IsLegal()) return;
                    if (!loading.IsShowing) loading.Show();
                    try
                    {
                        string cardtemp = null;
                        string nametemp = null;
                        // The ID number is sent only when it differs from the stored one. Stored
                        // "A" and entry "A" gives null; stored empty and entry "B" gives "B";
                        // stored "A" and entry "B" gives "B". The name below follows the same
                        // rule.
                        if (String.IsNullOrEmpty(Global.SelectedAccount.id_no) && !String.IsNullOrEmpty(CardEntry)
                            || !String.IsNullOrEmpty(Global.SelectedAccount.id_no) && !Global.SelectedAccount.id_no.Equals(CardEntry))
                        {
                            cardtemp = CardEntry;
                        }

                        if (String.IsNullOrEmpty(Global.SelectedAccount.name) && !String.IsNullOrEmpty(NameEntry)
                            || !String.IsNullOrEmpty(Global.SelectedAccount.name) && !Global.SelectedAccount.name.Equals(NameEntry))
                        {
                            nametemp = NameEntry;
                        }
                        var result = await WebApiHelper.POSTBindCard(cardtemp, cardFrontKey, cardBackKey, nametemp, avatarKey);
                        // A false result hides the dialog and leaves the page open with no
                        // message.
                        if (loading.IsShowing) loading.Hide();

                        if (result)
                        {
                            string msgTip = "保存成功";
                            // New card photos or a changed ID number set the account back to not
                            // activated, and the message says it awaits review. A name or avatar
                            // change alone keeps the activated flag.
                            if (!String.IsNullOrEmpty(cardFrontKey) || !String.IsNullOrEmpty(cardBackKey)
                                || !String.IsNullOrEmpty(CardEntry) && Global.SelectedAccount != null && !CardEntry.Equals(Global.SelectedAccount.id_no))
                            {
                                Global.SelectedAccount.activated = false;
                                msgTip = "保存成功，请等待相关人员审核";
                            }
                            UserDialogs.Instance.Toast(msgTip);

                            // Only non-empty values overwrite the shared account, so an untouched
                            // upload slot keeps its old URL.
                            if (!String.IsNullOrEmpty(NameEntry))
                                Global.SelectedAccount.name = NameEntry;
                            if (!String.IsNullOrEmpty(CardEntry))
                                Global.SelectedAccount.id_no = CardEntry;
                            if (!String.IsNullOrEmpty(avatarUrl))
                                Global.SelectedAccount.avatar = avatarUrl;
                            if (!String.IsNullOrEmpty(cardFrontUrl))
                                Global.SelectedAccount.photo_front = cardFrontUrl;
                            if (!String.IsNullOrEmpty(cardBackUrl))
                                Global.SelectedAccount.photo_back = cardBackUrl;

                            // A failed local database write is ignored; the server save has
                            // already succeeded and the page still closes.
                            try
                            {
                                Global.db.Update(Global.SelectedAccount);
                            }
                            catch (Exception)
                            {

                            }

                            await navigationService.GoBackAsync();
                        }

                    }
                    catch (Exception ex)
                    {
                        if (loading.IsShowing) loading.Hide();
                        string msg = ex.Message;
                        if (String.IsNullOrEmpty(msg)) msg = "保存失败";
                        UserDialogs.Instance.Toast(msg);
                    }
                }));
            }
        }

        /// <summary>
        /// Both text fields must be non-empty, and both card photos must be strings starting with
        /// "http". A card slot cleared to "" while its upload runs, or left that way after a failed
        /// upload, fails the second check.
        /// </summary>
        private bool IsLegal()
        {
            bool result = true;
            if (string.IsNullOrEmpty(_nameEntry) || string.IsNullOrEmpty(_cardEntry))
            {
                UserDialogs.Instance.Toast("请确认姓名及身份证号是否输入完整");
                result = false;
            }
            else if (string.IsNullOrEmpty(_card1) || string.IsNullOrEmpty(_card2) || !_card1.StartsWith("http") || !_card2.StartsWith("http"))
            {
                UserDialogs.Instance.Toast("身份证照片未上传");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Picks an album image for currentType. For a card slot it clears the slot to "" so the
        /// placeholder hides and the form counts the slot as not uploaded. It then starts DoUpload
        /// without awaiting it, and DoUpload reports its own errors.
        /// </summary>
        public async void SelectPicture()
        {
            try
            {
                var file = await CrossMedia.Current.PickPhotoAsync();

                // Cancelling the picker gives a null file and shows the same not-found toast.
                if (file == null || !File.Exists(file.Path))
                {
                    UserDialogs.Instance.Toast("文件不存在");
                    return;
                }

                switch (currentType)
                {
                    case 1:
                        _card1 = "";
                        RaisePropertyChanged("Card1Visible");
                        break;
                    case 2:
                        _card2 = "";
                        RaisePropertyChanged("Card2Visible");
                        break;
                    case 0: break;
                }

                DoUpload(file);
            }
            catch (Exception e)
            {
                string msg = e.Message;
                if (String.IsNullOrEmpty(msg)) msg = "操作失败";
                UserDialogs.Instance.Toast(msg);
            }
        }

        /// <summary>
        /// Uploads the image bytes, with rotation applied for external storage. If the result has a
        /// non-empty rand_key, it stores the key and picture URL in the slot's fields and updates
        /// the bound image. An upload error or a missing key shows a toast and leaves the slot
        /// unchanged, which for a card is the empty string set before the upload.
        /// </summary>
        private async void DoUpload(MediaFile file)
        {
            if (!loading.IsShowing) loading.Show();
            {
                // The slot is the one chosen for this picture, even if another is tapped meanwhile.
                var type = currentType;
                UploadTmp uploadResult;
                try
                {
                    // Both the media file and its stream are disposed once the bytes are read and
                    // the upload call returns.
                    using (file)
                    using (var stream = file.GetStreamWithImageRotatedForExternalStorage())
                    {
                        var bytes = new byte[stream.Length];
                        stream.Read(bytes, 0, bytes.Length);
                        uploadResult = await WebApiHelper.PostAttachment(file.Path, bytes);
                    }
                }
                catch (Exception e)
                {
                    if (loading.IsShowing) loading.Hide();
                    UserDialogs.Instance.Toast(e.Message);
                    return;
                }

                if (loading.IsShowing) loading.Hide();
                if (uploadResult == null || String.IsNullOrEmpty(uploadResult.rand_key))
                {
                    UserDialogs.Instance.Toast("文件上传失败！");
                    return;
                }
                // Any slot other than 0, 1 or 2 drops the result.
                switch (type)
                {
                    case 0:
                        avatarKey = uploadResult.rand_key;
                        avatarUrl = uploadResult.picture_l;
                        _avatar = uploadResult.picture_l;
                        RaisePropertyChanged("Avatar");
                        break;
                    case 1:
                        cardFrontKey = uploadResult.rand_key;
                        cardFrontUrl = uploadResult.picture_l;
                        _card1 = uploadResult.picture_l;
                        RaisePropertyChanged("Card1");
                        break;
                    case 2:
                        cardBackKey = uploadResult.rand_key;
                        cardBackUrl = uploadResult.picture_l;
                        _card2 = uploadResult.picture_l;
                        RaisePropertyChanged("Card2");
                        break;
                }
            }
        }

        /// <summary>
        /// Same flow as SelectPicture, but the image comes from the camera, after checking that a
        /// camera exists and supports photos.
        /// </summary>
        public async void TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    UserDialogs.Instance.Toast("相机不可用！");
                    return;
                }

                // The name is local time in the form yyyyMMddHHmmssfff plus .jpg, so photos taken
                // in different milliseconds get different names.
                var fileName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg";
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                {
                    Name = fileName
                });

                if (file == null || !File.Exists(file.Path))
                {
                    UserDialogs.Instance.Toast("文件不存在");
                    return;
                }

                switch (currentType)
                {
                    case 1:
                        _card1 = "";
                        RaisePropertyChanged("Card1Visible");
                        break;
                    case 2:
                        _card2 = "";
                        RaisePropertyChanged("Card2Visible");
                        break;
                    case 0: break;
                }

                DoUpload(file);
            }
            catch (Exception e)
            {
                string msg = e.Message;
                if (String.IsNullOrEmpty(msg)) msg = "操作失败";
                UserDialogs.Instance.Toast(msg);
            }
        }

        /// <summary>
        /// Saves the avatar image into the local images folder, named by the MD5 of its URL plus
        /// the URL's extension, and tells the media store about it. If that file already exists,
        /// nothing is downloaded and no toast is shown. A null download result shows a failure
        /// toast.
        /// </summary>
        public void SavePicture()
        {
            if (Avatar == null) return;

            string extension = Path.GetExtension(Avatar);

            string md5ImgKey = MD5Helper.GetMd5String(Avatar) + extension;
            string filePath = DependencyService.Get<IFileHelper>().GetLocalPath("images", md5ImgKey);

            if (!File.Exists(filePath))
            {
                var result = WebApiHelper.DownloadPic(Avatar);
                if (result != null)
                {
                    try
                    {
                        using (var fstream = File.Create(filePath))
                        using (result.DownloadStream)
                            result.DownloadStream.CopyTo(fstream);
                    }
                    catch (Exception)
                    {
                        // A partial file would be taken for a saved one next time.
                        File.Delete(filePath);
                        UserDialogs.Instance.Toast("保存失败");
                        return;
                    }

                    DependencyService.Get<IFileHelper>().NotifyMediaStore(filePath);

                    UserDialogs.Instance.Toast("保存成功");
                }
                else
                {
                    UserDialogs.Instance.Toast("保存失败");
                }
            }
        }
    }
}
