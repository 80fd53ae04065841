using Xamarin.Forms;
namespace QuaviTix.Customer
{
    /// <summary>
    /// An entry whose border style the platform renderer draws.
    /// </summary>
    public class MyEntry : Entry
    {
        public int BorderType { get; set; }
    }
}
