/*
 * Wraps the app's REST server calls on RestSharp. Most endpoint methods build a RestRequest for a
 * resource path relative to Global.HOST, add query, form or JSON parameters, and pass it to one of
 * two Execute overloads. These overloads attach HTTP Basic credentials from Global.SelectedAccount
 * when an account is selected, and they turn any failed response into an exception. Typed calls
 * deserialize the body with Json.NET, and write calls return true once Execute completes. The
 * callback-based Execute and the download helpers report failure through a callback, a null result
 * or a toast rather than by throwing.
 */
using FFImageLoading.Forms;
using QuaviTix.Interface;
using QuaviTix.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using RestSharp.Authenticators;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaviTix.Helper
{
    /// <summary>
    /// Shape of the JSON error body that comes with a 400 response; within this code only its
    /// Message is read, by ServerMessage.
    /// </summary>
    class WebApiResult
    {
        public bool Status { get; set; }
        public int Code { get; set; }
        public int Id { get; set; }
        public string Message { get; set; }

        public WebApiResult()
        {
        }
    }

    public class WebApiHelper
    {
         
        /// <summary>
        /// Sends request to Global.HOST with a 20-second timeout and returns the body deserialized
        /// as T. Every endpoint method here that returns a model goes through this overload.
        /// </summary>
        public static async Task<T> Execute<T>(RestRequest request)
        {
            var client = new RestClient(Global.HOST)
            {
                Timeout = 20000
            };


            // Credentials are set per client, so a call made while no account is selected goes out
            // without Basic auth; once one is selected, its nickname and pwd are sent on every
            // call.
            if (Global.SelectedAccount != null)
            {
                client.Authenticator = new HttpBasicAuthenticator(Global.SelectedAccount.nickname, Global.SelectedAccount.pwd);
            }
            var response = await client.ExecuteTaskAsync(request);
             
            // Success needs both HTTP 200 and a Completed response status. A 200 whose body
            // doesn't deserialize as T is not handled here, so Json.NET's exception reaches the
            // caller.
            if (response.StatusCode == HttpStatusCode.OK && response.ResponseStatus == ResponseStatus.Completed)
            {
                return JsonConvert.DeserializeObject<T>(response.Content);
            }
            else
            {
                // A 400 body is read as a WebApiResult, and its Message is passed on with a
                // "Server:" prefix so callers can show the server's own wording; an empty or
                // non-JSON body gives the status text instead.
                if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception("Server:" + (ServerMessage(response) ?? response.StatusDescription));
                }
                // A status with numeric value 0 has no HttpStatusCode name, so ToString yields
                // "0"; this is the case where no HTTP status was received, and the user gets a
                // fixed message meaning the network connection is unstable. Other failures throw
                // RestSharp's ErrorMessage.
                if ("0".Equals(response.StatusCode.ToString()))
                {
                    throw new Exception("网络连接不稳定");
                }
                else
                    throw new Exception(response.ErrorMessage);
            }
        }

        /// <summary>
        /// The Message of a refused request's JSON body, or null when the body has none.
        /// </summary>
        static string ServerMessage(IRestResponse response)
        {
            try
            {
                // A body that deserializes to null, or that parses but has no Message, also yields
                // null, so the caller falls back to StatusDescription. Only JsonException is
                // caught here.
                return JsonConvert.DeserializeObject<WebApiResult>(response.Content)?.Message;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Same sending rules as the typed Execute, but for calls whose reply body is ignored. It
        /// completes on HTTP 200 alone, without also checking ResponseStatus, and throws the same
        /// exceptions otherwise.
        /// </summary>
        public static async Task Execute(RestRequest request)
        {
            var client = new RestClient(Global.HOST)
            {
                Timeout = 20000
            };

            if (Global.SelectedAccount != null)
            {
                client.Authenticator = new HttpBasicAuthenticator(Global.SelectedAccount.nickname, Global.SelectedAccount.pwd);
            }
            var response = await client.ExecuteTaskAsync(request);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return;
            }
            else
            {
                if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    throw new Exception("Server:" + (ServerMessage(response) ?? response.StatusDescription));
                }
                if ("0".Equals(response.StatusCode.ToString()))
                {
                    throw new Exception("网络连接不稳定");
                }
                else
                    throw new Exception(response.ErrorMessage);
            }
        }

        /// <summary>
        /// Callback variant that targets an arbitrary absolute url instead of Global.HOST, with no
        /// timeout set on the client. Server errors are reported through failure rather than
        /// thrown. A non-200 response passes the Message or message field of its JSON body, and a
        /// body that isn't a JSON object falls to the catch and passes ErrorMessage. On 200,
        /// success gets the deserialized T, and an exception from deserialization or from success
        /// itself is passed to failure as its message.
        /// </summary>
        public static async Task Execute<T>(string url, RestRequest request, Action<T> success, Action<string> failure) where T : new()
        {
            var client = new RestClient(url);

            if (Global.SelectedAccount != null)
            {
                client.Authenticator = new HttpBasicAuthenticator(Global.SelectedAccount.nickname, Global.SelectedAccount.pwd);
            }

            var response = await client.ExecuteTaskAsync(request);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                try
                {
                    var error = response.Content;

                    var json = JObject.Parse(error);
                    // The key's case is chosen by a substring test on the raw text, so
                    // {"Message":"x"} passes "x" and {"message":"y"} passes "y"; a body with
                    // neither key passes null.
                    if (error != null && error.Contains("Message"))
                        failure(json.Value<string>("Message"));
                    else
                        failure(json.Value<string>("message"));
                }
                catch
                {

                    failure(response.ErrorMessage);
                }

            }
            else
            {
                try
                {
                    success(JsonConvert.DeserializeObject<T>(response.Content));
                }
                catch (Exception e)
                {
                    failure(e.Message);
                }
            }
        }



        /// <summary>
        /// Uploads in-memory bytes as the multipart field "file" to Upload, always labelled
        /// application/x-gzip, and returns the server's UploadTmp reply.
        /// </summary>
        public static async Task<UploadTmp> PostAttachment(string filename, byte[] data)
        {
            var request = new RestRequest("Upload", Method.POST);
            request.AddFileBytes("file", data, BaseHelper.GetFileName(filename), "application/x-gzip");
            return await Execute<UploadTmp>(request);
        }
        /// <summary>
        /// Same upload, but RestSharp reads the file from filePath itself.
        /// </summary>
        public static async Task<UploadTmp> PostAttachment(string filePath)
        {
            var request = new RestRequest("Upload", Method.POST);
            request.AddFile("file", filePath);
            return await Execute<UploadTmp>(request);
        }

        /// <summary>
        /// Synchronous: WebClient.DownloadData blocks the calling thread until the whole image is
        /// in memory. The Filename is the current tick count, and any failure is written to the
        /// console and returned as null.
        /// </summary>
        public static DownloadFileModel DownloadPic(string URL)
        {
            var result = new DownloadFileModel();
            try
            {
                byte[] bimage;
                using (WebClient wc = new WebClient())
                    bimage = wc.DownloadData(URL);
                string filename = Convert.ToString(DateTime.Now.Ticks);
                result.DownloadStream = new MemoryStream(bimage);
                result.Filename = filename;
                return result;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Fetches url itself (the request has no resource path) into memory, with Basic auth and a
        /// 20-second timeout. It returns null on a transport error, a non-200 or incomplete
        /// response, or any exception, and it leaves Filename unset. Global.SelectedAccount is read
        /// without a null check inside the try, so with no account selected the call ends in the
        /// catch and returns null.
        /// </summary>
        public static async Task<DownloadFileModel> DownloadFileFromUrl(string url)
        {

            var client = new RestClient(url);

            var result = new DownloadFileModel();

            try
            {
                client.Timeout = 20000;
                client.Authenticator = new HttpBasicAuthenticator(Global.SelectedAccount.nickname, Global.SelectedAccount.pwd);

                var request = new RestRequest()
                {
                    Method = Method.GET
                };

                request.AddHeader("Accept", @"*/*");
                var response = await client.ExecuteTaskAsync(request);

                // The transport failure is raised only so that the catch below logs its message;
                // the method still returns null.
                if (response.ErrorException != null)
                {
                    throw new Exception(response.ErrorMessage);
                }

                if (response.StatusCode == HttpStatusCode.OK && response.ResponseStatus == ResponseStatus.Completed)
                {
                    // RawBytes holds the whole body, so the file is fully buffered in memory
                    // before the caller copies it to disk.
                    result.DownloadStream = new MemoryStream(response.RawBytes);
                    return result;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// This and the other bool-returning write calls return true whenever they return; a failed
        /// request throws from Execute instead.
        /// </summary>
        public static async Task<bool> PUTAvatarAsync(string avatar)
        {
            var request = new RestRequest("UserAvatar", Method.PUT);
            request.AddParameter("ImageData", avatar);
            await Execute(request);
            return true;
        }

        /// <summary>
        /// Lists are paged by the page query value. projectId is added only when a project is
        /// selected, so with none the request carries no projectId. The interaction, home, house
        /// and vote list calls follow the same pattern.
        /// </summary>
        public static async Task<ResultContentsModel> GETContentList(string channelId, int page)
        {
            var request = new RestRequest("Contents", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            request.AddQueryParameter("channelId", channelId);
            if (!string.IsNullOrEmpty(Global.SelectedProject))
            {
                request.AddQueryParameter("projectId", Global.SelectedProject);
            }

            return await Execute<ResultContentsModel>(request);
        }

        public static async Task<ContentModel> GETContentDetail(string id)
        {
            var request = new RestRequest("Content", Method.GET);
            request.AddQueryParameter("id", id);
            return await Execute<ContentModel>(request);
        }

        public static async Task<CaptchaModel> GETCaptcha()
        {
            var request = new RestRequest("Captcha", Method.GET);
            return await Execute<CaptchaModel>(request);
        }

        /// <summary>
        /// Downloads url once into the app's local "files" folder and returns the local path. The
        /// file name is MD5Helper.GetMd5String of url plus the extension of realName. A url fetched
        /// earlier under the same extension is therefore found on disk and not downloaded again,
        /// while the same url with "?v=2" appended maps to a different name. The outcome is shown
        /// as a toast posted to the main thread with Device.BeginInvokeOnMainThread.
        /// </summary>
        public static async Task<string> DownLoadFileAsync(string realName, string url)
        {
            var extension = System.IO.Path.GetExtension(realName);

            var saveName = MD5Helper.GetMd5String(url) + extension;
            var filePath = DependencyService.Get<IFileHelper>().GetLocalPath("files", saveName);
            if (!System.IO.File.Exists(filePath))
            {
                var download = await DownloadFileFromUrl(url);
                if (download != null)
                {
                    try
                    {
                        // Both the new file and the downloaded stream are disposed when the copy
                        // ends, whether it succeeds or throws.
                        using (var stream = System.IO.File.Create(filePath))
                        using (download.DownloadStream)
                            download.DownloadStream.CopyTo(stream);
                    }
                    catch
                    {
                        // A partial file would be reported as already downloaded by later calls.
                        System.IO.File.Delete(filePath);
                        throw;
                    }
                    // Only these three lower-case extensions are announced to the media store,
                    // matched exactly. For realName "photo.JPG" the extension is ".JPG", which is
                    // not in the array, so the image is saved but not announced.
                    if (Array.IndexOf(new[] { ".jpg", ".png", ".jpeg" }, extension) >= 0)
                        DependencyService.Get<IFileHelper>().NotifyMediaStore(filePath);
                    Device.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast("文件下载成功"));
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast("文件下载失败"));
                }
            }
            else
            {
                Device.BeginInvokeOnMainThread(() => Acr.UserDialogs.UserDialogs.Instance.Toast("已下载过文件"));
            }
            // The path is returned even after a failed download (a failed write throws instead).
            // Callers must check that the file exists before opening it.
            return filePath;
        }

        /// <summary>
        /// The register model goes as a JSON body, whereas login sends form parameters.
        /// </summary>
        public static async Task<ResultRegisterModel> POSTRegister(RegisterModel register)
        {
            var request = new RestRequest("Register", Method.POST);
            request.AddJsonBody(register);
            return await Execute<ResultRegisterModel>(request);
        }

        public static async Task<List<ProjectModel>> GETExpropriationBase()
        {
            var request = new RestRequest("ExpropriationBase", Method.GET);
            return await Execute<List<ProjectModel>>(request);
        }

        public static async Task<bool> POSTExpropriationBase(string projectId, string title)
        {
            var request = new RestRequest("ExpropriationBase", Method.POST);
            request.AddParameter("ProjectId", projectId);
            request.AddParameter("Title", title);
            await Execute(request);
            return true;
        }

        /// <summary>
        /// When no account is selected yet, Execute adds no Basic auth, so the credentials travel
        /// only as the NickName and Pwd form fields.
        /// </summary>
        public static async Task<SiteAccount> POSTLogin(string nickName, string pwd, string code, string randkey)
        {
            var request = new RestRequest("Login", Method.POST);
            request.AddParameter("NickName", nickName);
            request.AddParameter("Pwd", pwd);
            request.AddParameter("Code", code);
            request.AddParameter("Randkey", randkey);
            return await Execute<SiteAccount>(request);
        }

        public static async Task<ResultInteractionCollsModel> GETInteractionCollList(int page)
        {
            var request = new RestRequest("InteractionColls", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            if (!string.IsNullOrEmpty(Global.SelectedProject))
            {
                request.AddQueryParameter("projectId", Global.SelectedProject);
            }
            return await Execute<ResultInteractionCollsModel>(request);
        }

        public static async Task<InteractionCollModel> GETInteractionCollDetail(string id)
        {
            var request = new RestRequest("InteractionColl", Method.GET);
            request.AddQueryParameter("id", id);
            return await Execute<InteractionCollModel>(request);
        }

        public static async Task<bool> POSTCollFeedBack(string id, InteractionCollFeedbackModel collFeedBack)
        {
            // id goes in the query string and the feedback goes as a JSON body, both on the same
            // POST.
            var request = new RestRequest("InteractionColl/FeedBack", Method.POST);
            request.AddQueryParameter("id", id);
            request.AddJsonBody(collFeedBack);
            await Execute(request);
            return true;
        }

        public static async Task<ResultHomeModel> GETHomeInfo()
        {
            var request = new RestRequest("Home", Method.GET);
            if (!string.IsNullOrEmpty(Global.SelectedProject))
            {
                request.AddQueryParameter("projectId", Global.SelectedProject);
            }
            return await Execute<ResultHomeModel>(request);
        }

        public static async Task<ResultHouseInfosModel> GETHouseInfoList(int page)
        {
            var request = new RestRequest("HouseInfos", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            if (!string.IsNullOrEmpty(Global.SelectedProject))
            {
                request.AddQueryParameter("projectId", Global.SelectedProject);
            }
            return await Execute<ResultHouseInfosModel>(request);
        }

        public static async Task<ResultHouseInfoModel> GETHouseInfoDetail(string id,string buildId)
        {
            var request = new RestRequest("HouseInfo", Method.GET);
            request.AddQueryParameter("id", id);
            request.AddQueryParameter("buildId", buildId);
            return await Execute<ResultHouseInfoModel>(request);
        }

        public static async Task<ResultProjectInfosModel> GETProjectInfoList(int page)
        {
            var request = new RestRequest("Projects", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            return await Execute<ResultProjectInfosModel>(request);
        }

        public static async Task<ResultProjectInfoModel> GETProjectInfoDetail(string id)
        {
            var request = new RestRequest("Project", Method.GET);
            request.AddQueryParameter("id", id);
            return await Execute<ResultProjectInfoModel>(request);
        }

        public static async Task<ResultProjectSignModel> GETProjectSignList(int page)
        {
            var request = new RestRequest("ProjectSigns", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            return await Execute<ResultProjectSignModel>(request);
        }

        public static async Task<bool> POSTBindCard(string card, string frontKey, string backKey,string name, string avatar)
        {
            var request = new RestRequest("BindCard", Method.POST);
            request.AddParameter("Card", card);
            request.AddParameter("FrontKey", frontKey);
            request.AddParameter("BackKey", backKey);
            request.AddParameter("Name", name);
            request.AddParameter("Avatar", avatar);
            await Execute(request);
            return true;
        }

        public static async Task<ResultFeedbacksModel> GETFeedBackList(int page)
        {
            var request = new RestRequest("MyFeedbacks", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            return await Execute<ResultFeedbacksModel>(request);
        }

        public static async Task<ResultFeedbackModel> GETFeedBackDetail(string id)
        {
            var request = new RestRequest("MyFeedback", Method.GET);
            request.AddQueryParameter("id", id);
            return await Execute<ResultFeedbackModel>(request);
        }

        /// <summary>
        /// Null or empty content returns false without calling the server. The title is the first
        /// 20 characters of content: a 25-character text gives a 20-character Title and the full 25
        /// characters as Body, while text of 20 characters or fewer is used whole for both.
        /// </summary>
        public static async Task<bool> POSTFeedback(string content)
        {
            if (string.IsNullOrEmpty(content))
                return false;
            var request = new RestRequest("PostFeedback", Method.POST);
            var title = "";
            if (content.Length > 20)
            {
                title = content.Substring(0, 20);
            }
            else
            {
                title = content;
            }
            request.AddParameter("Title", title);
            request.AddParameter("Body", content);
            request.AddParameter("TypeId", "1");
            await Execute(request);
            return true;
        }

        /// <summary>
        /// type, page and keywords are all sent as query values, and the resource name is
        /// lower-case, unlike the other paths.
        /// </summary>
        public static async Task<ResultContentSearchModel> GETSearchList(int type, string keyword,int page)
        {
            var request = new RestRequest("contentsearch", Method.GET);
            request.AddQueryParameter("type", type.ToString());
            request.AddQueryParameter("page", page.ToString());
            request.AddQueryParameter("keywords", keyword);
            return await Execute<ResultContentSearchModel>(request);
        }

        public static async Task<bool> PUTPhone(string phone)
        {
            var request = new RestRequest("Phone", Method.PUT);
            request.AddParameter("Phone", phone);
            await Execute(request);
            return true;
        }

        public static async Task<ResultCollFeedbackModel> GETCollBackList(string collId, int page)
        {
            var request = new RestRequest("InteractionCollFeedbacks", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            request.AddQueryParameter("CollId", collId);
            return await Execute<ResultCollFeedbackModel>(request);
        }

        public static async Task<ResultInteractionVoteModel> GETVoteList(int page)
        {
            var request = new RestRequest("InteractionVotes", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            if (!string.IsNullOrEmpty(Global.SelectedProject))
            {
                request.AddQueryParameter("projectId", Global.SelectedProject);
            }
            return await Execute<ResultInteractionVoteModel>(request);
        }

        public static async Task<ResultCommentsModel> GETContentBackList(int page)
        {
            var request = new RestRequest("MyComments", Method.GET);
            request.AddQueryParameter("page", page.ToString());
            return await Execute<ResultCommentsModel>(request);
        }

        public static async Task<ContentCommentModel> GETContentBackDetail(string id)
        {
            var request = new RestRequest("MyComment", Method.GET);
            request.AddQueryParameter("id", id);
            return await Execute<ContentCommentModel>(request);
        }

        /// <summary>
        /// As with POSTFeedback, empty text returns false without a request; contentId is sent
        /// under the parameter name CotentId as written.
        /// </summary>
        public static async Task<bool> POSTContentBack(string contentId,string content)
        {
            if (string.IsNullOrEmpty(content))
                return false;
            var request = new RestRequest("Comment", Method.POST);
            request.AddParameter("Comment", content);
            request.AddParameter("CotentId", contentId);
            await Execute(request);
            return true;
        }

        public static async Task<ResultSiteAccountSignModel> GETSignStatus()
        {
            var request = new RestRequest("SiteAccountSign", Method.GET);
            return await Execute<ResultSiteAccountSignModel>(request);
        }

        public static async Task<List<AdvertResource>> GETAdvertResource()
        {
            var request = new RestRequest("AdvertResource", Method.GET);
            return await Execute<List<AdvertResource>>(request);
        }

    }
}
