/*
 * Checks how the app starts and how it copes with the API: the first screen and its region
 * clusters, the phone culture, the token request, favourites storage and their one-time migration,
 * and failures such as a refused or expired token or a server in maintenance. Each test starts the
 * app against the shared local API server, then reads the screen text, the alerts, the recorded
 * requests and the properties.json file in the data directory. Because requests build up across
 * starts, tests count them before Start and skip that many.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CyreDor.RestApi;
using CyreDor.Views.Map;
using Xamarin.Forms;
using Xunit;

namespace CyreDor.Tests
{
    public class StartTests : AppTest
    {
        /// <summary>
        /// The alert text as recorded by the simulated phone: an empty title, the message and the
        /// OK button, joined by " | ".
        /// </summary>
        private const string InternetRequired = "alert:  | Une connexion Internet est requise. | OK";

        private string PropertiesFile => File.ReadAllText(Path.Combine(DataDir, "properties.json"));

        // Zooms the map in on the Québec listings: the app asks /fast-map for what is in view.
        private void ZoomInOnQuebec()
        {
            // Zoom 14 over the first Québec listing is close enough to request listings from
            // /fast-map rather than show regions.
            OnMap(map => { map.ZoomLevel = 14; map.TorneriaOSMMapLayer.GeoCoordinates = new Point(46.8112, -71.2252); });
        }

        [Fact]
        public void Start_ShowsTheMapTabWithTheRegionsFromTheApi()
        {
            Start();

            var screen = Screen();
            Assert.Contains("tabs: [Carte] | Favoris | Vendre | À propos", screen);
            Assert.Contains("marker Capitale-Nationale 46,814,-71,208 (ClusterMarker)", screen);
            Assert.Contains("marker Montréal 45,509,-73,554 (ClusterMarker)", screen);
            Assert.Contains("analytics: Screen SearchMap", Output);
            Assert.Contains(ApiServer.Requests, r => r.StartsWith("GET /regions") && r.EndsWith("lang=fr"));
        }

        [Theory]
        [InlineData("fr-CA", "tabs: [Carte] | Favoris | Vendre | À propos", "fr")]
        [InlineData("de-DE", "tabs: [Carte] | Favoris | Vendre | À propos", "fr")]
        [InlineData("en-US", "tabs: [Map] | Favourites | Sell | About", "en")]
        public void Start_InThePhoneCulture_ShowsItsStringsAndSendsItsLanguageToTheApi(string culture, string tabs, string lang)
        {
            // Counting first lets the assertion look only at this start's requests, since the
            // server keeps those of earlier starts.
            var before = ApiServer.Requests.Count;
            Start(culture);

            Assert.Contains(tabs, Screen());
            // German is not supported, so it falls back to French both on screen and in the lang
            // parameter.
            Assert.Contains($"GET /regions?province=qc lang={lang}", ApiServer.Requests.Skip(before));
        }

        [Fact]
        public void Start_GetsATokenAndCreatesTheFavouritesProperties()
        {
            var before = ApiServer.Requests.Count;
            Start();

            // The token request is the very first call the app makes.
            Assert.StartsWith("POST /auth ", ApiServer.Requests[before]);
            // A first start writes both favourites keys: no starred ids and the migration flag
            // unset.
            Assert.Equal("{\"STARRED_LISTINGS\":\"\",\"STARRED_LISTINGS_MIGRATED\":false}", PropertiesFile);
        }

        [Fact]
        public void Start_OnASlowNetwork_LeavesTheMainThreadFreeWhileTheTokenComes()
        {
            // The token reply is held for 3 seconds while Start runs on a worker thread.
            ApiServer.AuthDelay = TimeSpan.FromSeconds(3);
            var before = ApiServer.Requests.Count;
            var start = Task.Run(() => Start());
            Assert.True(SpinWait.SpinUntil(() => ApiServer.Requests.Skip(before).Any(r => r.StartsWith("POST /auth ")), 10000));

            var free = new ManualResetEventSlim();
            Device.BeginInvokeOnMainThread(free.Set);

            // The main thread must run the posted action within 1 second although the token is
            // still pending, so startup does not block it.
            Assert.True(free.Wait(1000));
            start.Wait();
            Assert.Contains("marker Capitale-Nationale", Screen());
        }

        [Fact]
        public void Start_MigratesLegacyFavouritesOnce_KeptAcrossTwoStarts()
        {
            Directory.CreateDirectory(Path.Combine(DataDir, "favorites"));
            // A favourites file in the legacy location with two listings, 1003 and 1005.
            File.WriteAllText(Path.Combine(DataDir, "favorites", "favorites.json"), "{\"Data\":[{\"Id\":\"1003\"},{\"Id\":\"1005\"}]}");
            Start();
            // The legacy ids are copied into the properties and the migration flag is set.
            Assert.Equal("{\"STARRED_LISTINGS\":\"1003,1005\",\"STARRED_LISTINGS_MIGRATED\":true}", PropertiesFile);

            SelectTab(1);
            var list = Find<ListView>();
            // On the favourites tab the first row's first context action is activated, removing
            // 1003.
            Phone.Run(() => ((IMenuItemController)((ViewCell)list.TemplatedItems[0]).ContextActions[0]).Activate());
            Start();

            Assert.Equal("1005", Phone.App.Properties["STARRED_LISTINGS"]);
            // The legacy file is still there, yet 1003 stays removed after the restart, so the
            // migration ran only once.
            Assert.Equal("{\"STARRED_LISTINGS\":\"1005\",\"STARRED_LISTINGS_MIGRATED\":true}", PropertiesFile);
        }

        [Fact]
        public void Api_RefusingTheToken_ShowsInternetRequiredWithoutACrash()
        {
            ApiServer.RefuseAuth = true;
            Start();

            Assert.Contains(InternetRequired, Phone.Alerts);
            Assert.Contains("tabs: [Carte] | Favoris | Vendre | À propos", Screen());
            // Without a token the tabs still appear, but no region or listing marker is loaded.
            Assert.DoesNotContain("marker", Screen());
        }

        [Fact]
        public void Api_ExpiredToken_GetsANewTokenAndRepeatsTheCall()
        {
            Start();
            ApiServer.ExpireTokens();
            var before = ApiServer.Requests.Count;

            ZoomInOnQuebec();

            var requests = ApiServer.Requests.Skip(before).ToList();
            Assert.Equal(3, requests.Count);
            Assert.StartsWith("GET /fast-map?", requests[0]);
            Assert.StartsWith("POST /auth ", requests[1]);
            // The call that failed on the expired token is sent again unchanged once the new token
            // arrives, with no alert.
            Assert.Equal(requests[0], requests[2]);
            Assert.Contains("marker 1001 46,8112,-71,2252 (ResidentialMarker)", Screen());
            Assert.Empty(Phone.Alerts);
        }

        [Fact]
        public void Api_ExpiredTokenWithAuthRefused_ShowsInternetRequiredWithoutACrash()
        {
            Start();
            ApiServer.ExpireTokens();
            ApiServer.RefuseAuth = true;

            ZoomInOnQuebec();

            // When renewing the token fails, exactly one alert is shown and the listings stay off
            // the map.
            Assert.Equal(new[] { InternetRequired }, Phone.Alerts);
            Assert.DoesNotContain("marker 1001", Screen());
        }

        [Fact]
        public void Api_InMaintenance_ShowsTheServersMessage()
        {
            Start();
            ApiServer.Maintenance = true;

            ZoomInOnQuebec();

            // In maintenance the server's own message is shown as the only alert.
            Assert.Equal(new[] { "alert:  | Le service est en maintenance. Veuillez réessayer plus tard. | OK" }, Phone.Alerts);
        }
    }
}
