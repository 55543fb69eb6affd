/*
 * Holds app-wide state in one shared instance: the current search parameters, the user's location,
 * the map's centre and a first-visit flag for the starred tab. The private constructor keeps
 * Instance the only one.
 */
using CyreDor.Models.Api;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyreDor.Core
{
    public class Session
    {
        public static Session Instance { get; } = new Session();

        public SearchParameters SearchParameters { get; set; } = new SearchParameters();

        public Location UserLocation { get; set; }

        /// <summary>
        /// X is the longitude, Y the latitude.
        /// </summary>
        public Point CurrentCenterPositionOnMap { get; set; }

        public bool StarredTabFirstClickDone { get; set; }

        private Session()
        {
        }
    }
}
