/*
 * Plain data pair of a floor label and its floorcount.
 */
namespace QuaviTix.Models
{
    public class FloorModel
    {
        public string floor { get; set; }
        public int floorcount { get; set; }
    }
}
