// Stand-in for Xam.Plugin.Media (not served here): this machine has no camera; the album pick
// returns the file that the phone stand-in's screen named with `photo PATH`.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class MediaFile : System.IDisposable
    {
        public MediaFile(string path) { Path = path; }
        public string Path { get; }
        public Stream GetStreamWithImageRotatedForExternalStorage() => File.OpenRead(Path);
        public void Dispose() { }
    }

    public class StoreCameraMediaOptions
    {
        public string Name { get; set; }
    }

    public class PickMediaOptions
    {
    }
}

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        /// <summary>The album's chosen photo; none chosen gives no file.</summary>
        public string AlbumPhoto { get; set; }

        public bool IsCameraAvailable => false;
        public bool IsTakePhotoSupported => false;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(AlbumPhoto == null ? null : new MediaFile(AlbumPhoto));

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult<MediaFile>(null);
    }
}
