/*
 * Pairs a downloaded file's in-memory content with the file name it belongs to.
 */
using System.IO;

namespace QuaviTix.Models
{
    public class DownloadFileModel
    {
        public MemoryStream DownloadStream { get; set; }
        public string Filename { get; set; }

    }
}
