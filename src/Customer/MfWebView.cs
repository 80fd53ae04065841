using Xamarin.Forms;
namespace QuaviTix.Customer
{
    /// <summary>
    /// The web view that shows an outside page, such as a survey.
    /// </summary>
    public class MfWebView : WebView
    {
    }
}
