namespace QuaviTix.Interface
{
    /// <summary>
    /// Facts about the installed app, registered by each platform head.
    /// </summary>
    public interface ICommonHelper
    {
        string GetVersionName();
    }
}
