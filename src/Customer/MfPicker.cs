using Xamarin.Forms;
namespace QuaviTix.Customer
{
    /// <summary>
    /// A picker whose border the platform renderer draws; 0 draws none.
    /// </summary>
    public class MfPicker : Picker
    {
        public int BorderWidth { get; set; }
    }
}
