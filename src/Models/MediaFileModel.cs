/*
 * Carries the result of a media file operation: a code and message, file and thumbnail URLs, the
 * media id and length, and its chat media type.
 */
using BaseEnum = QuaviTix.Models.BaseEnum;

namespace QuaviTix.Models
{
    public class MediaFileModel
    {
        public int Code { get; set; }
        public string RealName { get; set; }
        public string Message { get; set; }
        public string FileUrl { get; set; }
        public string ThumbUrl { get; set; }
        public string MediaId { get; set; }
        public long MediaLength { get; set; }
        public BaseEnum.ChatMediaType ChatMediaType { get; set; }
    }
}
