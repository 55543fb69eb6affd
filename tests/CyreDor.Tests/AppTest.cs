using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using CyreDor.Core;
using CyreDor.Host;
using CyreDor.Models.Api;
using CyreDor.RestApi;
using CyreDor.SfMaps.Map;
using CyreDor.ViewModels.Map;
using CyreDor.Views.Map;
using Xamarin.Forms;
using Xunit;

// The app keeps static state (Session, IoC.Container, Application.Current): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyreDor.Tests
{
    /// <summary>
    /// Starts the app on the phone stand-in against the REST API stand-in, as ./stubs/start.sh does,
    /// and gives the tests a user's hands: find what is on screen, tap it, read the screen.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        private static readonly string ApiUrl = StartApi();
        private static readonly TextWriter ConsoleOut = Console.Out;
        private readonly StringWriter _output = new StringWriter();

        protected Phone Phone { get; private set; }
        protected string DataDir { get; } = Path.Combine(Path.GetTempPath(), "cyredor-tests", Guid.NewGuid().ToString("N"));

        /// <summary>What the app printed (device calls, analytics, alerts) since the test began.</summary>
        protected string Output { get { lock (_output) return _output.ToString(); } }

        protected AppTest()
        {
            ApiServer.Maintenance = false;
            ApiServer.RefuseAuth = false;
            ApiServer.AuthDelay = TimeSpan.Zero;
            Directory.CreateDirectory(DataDir);
            Console.SetOut(TextWriter.Synchronized(new Tee(_output, ConsoleOut)));
        }

        private static string StartApi()
        {
            var url = ApiServer.Start("http://127.0.0.1:0").Urls.First();
            Environment.SetEnvironmentVariable("CYREDOR_REST_URL", url);
            return url;
        }

        /// <summary>Starts the app in the given phone language, with fresh session state.</summary>
        protected Phone Start(string culture = "fr-CA", IoC ioc = null)
        {
            _ = ApiUrl;
            Session.Instance.SearchParameters = new SearchParameters();
            Session.Instance.CurrentCenterPositionOnMap = default;
            Session.Instance.StarredTabFirstClickDone = false;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(culture);
            return Phone = Phone.Start(DataDir, ioc);
        }

        protected string Screen() => Phone.Screen();

        protected static IEnumerable<Element> All(Element root)
        {
            yield return root;
            foreach (var child in ((IElementController)root).LogicalChildren.SelectMany(All))
                yield return child;
        }

        /// <summary>The first element of type T on the current page (popup, modal or tab) that matches.</summary>
        protected T Find<T>(Func<T, bool> match = null) where T : Element =>
            Phone.Run(() => All(Phone.CurrentPage).OfType<T>().FirstOrDefault(e => match == null || match(e)));

        protected Label Label(string text) => Find<Label>(l => l.Text == text);

        /// <summary>A finger on a view: its tap gestures, or a button's click.</summary>
        protected void Tap(View view)
        {
            Assert.NotNull(view);
            Phone.Run(() =>
            {
                if (view is Button button)
                    ((IButtonController)button).SendClicked();
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    tap.SendTapped(view);
            });
        }

        /// <summary>The map tab's view model.</summary>
        protected MapViewModel MapViewModel =>
            Phone.Run(() => ((MapPage)((NavigationPage)((TabbedPage)Phone.App.MainPage).Children[0]).RootPage).ViewModel);

        /// <summary>A finger on the map, then the wait for its 200 ms timer (which the phone does not see) and what it loads.</summary>
        protected void OnMap(Action<TorneRiaMap> gesture)
        {
            var viewModel = MapViewModel;
            Phone.Run(() => gesture(viewModel.TorneRiaMap));
            while (viewModel.timer.Enabled)
                Thread.Sleep(20);
            Phone.Settle();
        }

        /// <summary>Selects a tab of the main page, as a tap on the tab bar does.</summary>
        protected void SelectTab(int index) =>
            Phone.Run(() => ((TabbedPage)Phone.App.MainPage).CurrentPage = ((TabbedPage)Phone.App.MainPage).Children[index]);

        public virtual void Dispose()
        {
            Console.SetOut(ConsoleOut);
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }

        private sealed class Tee : TextWriter
        {
            private readonly TextWriter _a, _b;
            public Tee(TextWriter a, TextWriter b) { _a = a; _b = b; }
            public override System.Text.Encoding Encoding => _b.Encoding;
            public override void Write(char value) { lock (_a) _a.Write(value); _b.Write(value); }
            public override void Write(string value) { lock (_a) _a.Write(value); _b.Write(value); }
        }
    }
}
