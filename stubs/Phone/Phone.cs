// Stand-in for a phone: starts Xamarin.Forms on this machine's platform services and main loop.
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static class Handset
    {
        public static MainLoop Loop { get; private set; }
        public static Screen Screen { get; private set; }

        /// <summary>Starts the phone with a screen that writes to output.</summary>
        public static void Start(TextWriter output)
        {
            Loop = new MainLoop();
            Loop.Start();
            Screen = new Screen(Loop, output);
            Xamarin.Forms.Device.PlatformServices = new PlatformServices(Loop, Screen.Notice);
            Xamarin.Forms.Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
