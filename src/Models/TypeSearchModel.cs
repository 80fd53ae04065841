/*
 * Plain pair of a numeric search type and its name.
 */
namespace QuaviTix.Models
{
    public class TypeSearchModel
    {
        public int type { get; set; }
        public string name { get; set; }
    }
}
