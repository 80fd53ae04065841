using Xamarin.Forms;
namespace QuaviTix.Customer
{
    /// <summary>
    /// An editor with a hint and a border and padding that the platform renderer draws.
    /// </summary>
    public class MfEditor : Editor
    {
        public string Hint
        {
            get { return Placeholder; }
            set { Placeholder = value; }
        }
        public bool ISCenterVertical { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }
        public Thickness Padding { get; set; }
    }
}
