using CyreDor.RestApi;
using Xunit;

namespace CyreDor.Tests
{
    public class StartTests : AppTest
    {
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
    }
}
