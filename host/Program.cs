using System;
using System.IO;
using Phone;
using QuaviTix;
using QuaviTix.Interface;
using Xamarin.Forms;

namespace QuaviTix.Host
{
    /// <summary>
    /// The app's head on this machine, as a platform project is on a phone: starts Forms on the
    /// phone stand-in, registers this machine's helpers and runs the app on the text screen.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Start(Console.Out);
            Handset.Loop.Invoke(() => new App());
            Handset.Screen.Run(Console.In);
        }

        public static void Start(TextWriter output)
        {
            Handset.Start(output);
            DependencyService.Register<IFileHelper, FileHelper>();
            DependencyService.Register<ICommonHelper, CommonHelper>();
        }
    }

    /// <summary>
    /// Files live under QUAVITIX_DATA, or ~/.quavitix when it is not set.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        public string GetLocalPath(string folder, string name)
        {
            var root = Environment.GetEnvironmentVariable("QUAVITIX_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quavitix");
            var dir = Directory.CreateDirectory(Path.Combine(root, folder)).FullName;
            return Path.Combine(dir, name);
        }

        public void NotifyMediaStore(string path) => Handset.Screen.Notice("media store: " + path);
    }

    public class CommonHelper : ICommonHelper
    {
        public string GetVersionName() => typeof(App).Assembly.GetName().Version.ToString(2);
    }
}
