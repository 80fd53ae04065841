using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Microsoft.AspNetCore.Builder;
using Phone;
using Rg.Plugins.Popup.Services;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaviTix.Tests
{
    /// <summary>
    /// A resident's run: a fresh server stand-in on a free loopback port, a fresh data folder, and
    /// the app started by the host on the phone stand-in, driven through its screen.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        static readonly StringWriter ServerConsole = new StringWriter();
        static readonly StringWriter Screen = new StringWriter();
        readonly WebApplication _server;

        static Phone()
        {
            Console.SetOut(TextWriter.Synchronized(ServerConsole));
            Host.Program.Start(TextWriter.Synchronized(Screen));
        }

        public Phone(string signedIn = null)
        {
            _server = Server.Api.Build(new[] { "--urls", "http://127.0.0.1:0" });
            _server.StartAsync().Wait();
            Global.HOST = _server.Urls.First() + "/api/";
            Global.SelectedAccount = null;
            Global.SelectedProject = null;
            lock (UserDialogs.Instance.Open)
                UserDialogs.Instance.Open.Clear();
            lock (UserDialogs.Instance.Loadings)
                UserDialogs.Instance.Loadings.Clear();
            PopupNavigation.Instance.PopupStack.Clear();
            Environment.SetEnvironmentVariable("QUAVITIX_DATA", Directory.CreateTempSubdirectory("quavitix").FullName);
            Handset.Loop.Invoke(() => new App());
            Do("wait 登录");
            if (signedIn != null)
            {
                Do("type 1 " + signedIn);
                Do("type 2 123456");
                Do("type 3 " + Captcha());
                Do("tap 5");
                Assert.Contains("发现新版本", Do("wait 发现新版本"));
                Do("answer 1");
            }
        }

        /// <summary>The server's data, as a reviewer on the server side sees it.</summary>
        public System.Text.Json.Nodes.JsonObject Account(string nickname) =>
            ((System.Text.Json.Nodes.JsonObject)_server.Services.GetService(typeof(System.Text.Json.Nodes.JsonObject)))["accounts"].AsArray()
                .Single(a => (string)a["nickname"] == nickname).AsObject();

        /// <summary>One command on the screen, and the screen after it.</summary>
        public string Do(string command) => Handset.Screen.Command(command);

        static int _captchasSeen;

        /// <summary>The code of the newest captcha, once the server has printed a new one and the app,
        /// no longer loading, holds it.</summary>
        public static string Captcha()
        {
            var until = DateTime.Now.AddSeconds(15);
            int Printed() => Regex.Matches(ServerConsole.ToString(), @"captcha \S+ \d+").Count;
            while ((Printed() <= _captchasSeen || Handset.Screen.Command("show").Contains("(loading)")) && DateTime.Now < until)
                System.Threading.Thread.Sleep(50);
            _captchasSeen = Printed();
            return Regex.Matches(ServerConsole.ToString(), @"captcha \S+ (\d+)").Last().Groups[1].Value;
        }

        /// <summary>The number of a line that is the text, else the last number before the text.</summary>
        public static string N(string screen, string text)
        {
            var whole = Regex.Match(screen, @"^\s*\[(\d+)\] " + Regex.Escape(text) + "\r?$", RegexOptions.Multiline);
            if (whole.Success)
                return whole.Groups[1].Value;
            foreach (var line in screen.Split('\n').Where(l => l.Contains(text)))
            {
                var number = Regex.Matches(line.Substring(0, line.IndexOf(text)), @"\[(\d+)\]").LastOrDefault();
                if (number != null)
                    return number.Groups[1].Value;
            }
            throw new ArgumentException($"{text} is not on the screen:\n{screen}");
        }

        public void Dispose() => _server.StopAsync().Wait();
    }
}
