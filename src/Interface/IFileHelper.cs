namespace QuaviTix.Interface
{
    /// <summary>
    /// The platform's file places, registered by each platform head.
    /// </summary>
    public interface IFileHelper
    {
        string GetLocalPath(string folder, string name);
        void NotifyMediaStore(string path);
    }
}
