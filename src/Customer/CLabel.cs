/*
 * Adds a bindable integer MaxLine to Label; its default is DefaultLine as read when the type
 * initializes, so later changes to DefaultLine don't apply.
 */
using Xamarin.Forms;
namespace QuaviTix.Customer
{
    public class CLabel : Label
    {
        public static int DefaultLine = 5;
        public static readonly BindableProperty MaxLineProperty =
            BindableProperty.Create("MaxLine", typeof(int), typeof(CLabel), DefaultLine);

        public int MaxLine
        {
            get { return (int)GetValue(MaxLineProperty); }
            set { SetValue(MaxLineProperty, value); }
        }
    }
}
