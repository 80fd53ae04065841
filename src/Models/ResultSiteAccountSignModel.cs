/*
 * Result wrapper that holds only an activated flag for site account signing.
 */
namespace QuaviTix.Models
{
    public class ResultSiteAccountSignModel
    {
        public bool activated { get; set; }
    }
}
