/*
 * Syncfusion map that starts at zoom level 6 on a default coordinate and shows one imagery layer
 * with tile caching on. Tiles come from a URL template filled in for each request. Markers on the
 * layer get their visuals from MarkerDataTemplateSelector, which is built from each marker class's
 * static PinTemplate.
 */
using System;
using CyreDor.SfMaps.Markers;
using CyreDor.SfMaps.Selectors;
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;

namespace CyreDor.SfMaps.Map
{
    public class TorneRiaMap : Syncfusion.SfMaps.XForms.SfMaps
    {
        public static readonly int INITIAL_ZOOM = 6;

        /// <summary>
        /// These are read only when a map builds its layer, so changing them later does not move
        /// maps that already exist.
        /// </summary>
        public static double DefaultLatitude = 49.315672;
        public static double DefaultLongitude = -70.132068;

        public ImageryLayer TorneriaOSMMapLayer { get; set; }

        public TorneRiaMap()
        {
            ZoomLevel = INITIAL_ZOOM;
            CreateTorneriaOSMMapLayer();

            Layers.Add(TorneriaOSMMapLayer);
        }

        public void SetManualLatLong(double latitude, double longitude)
        {
            // Latitude goes in the X slot and longitude in the Y slot, the same way the default
            // center is built.
            TorneriaOSMMapLayer.GeoCoordinates = new Point(latitude, longitude);
        }

        private void RequestTileUriEvent(object sender, TileUriArgs tileUriArg)
        {
            // The template receives the zoom level, tile X and tile Y as format arguments 0, 1 and
            // 2.
            tileUriArg.Uri = String.Format(Constants.TorneRiaTileUrl, tileUriArg.ZoomLevel, tileUriArg.X, tileUriArg.Y);
        }

        private void CreateTorneriaOSMMapLayer()
        {
            TorneriaOSMMapLayer = new ImageryLayer
            {
                CanCacheTiles = true,
                ResetOnDoubleTap = false,
                GeoCoordinates = new Point(DefaultLatitude, DefaultLongitude),
                MarkerTemplate = new MarkerDataTemplateSelector
                {
                    ResidentialTemplate = ResidentialMarker.PinTemplate,
                    MultiplexTemplate = MultiplexMarker.PinTemplate,
                    CommercialTemplate = CommercialMarker.PinTemplate,
                    LotTemplate = LotMarker.PinTemplate,
                    NewTemplate = NewMarker.PinTemplate,
                    ClusterTemplate = ClusterMarker.PinTemplate,
                    CurrentPositionTemplate = CurrentPositionMarker.PinTemplate,
                }
            };

            TorneriaOSMMapLayer.RequestTileUri += RequestTileUriEvent;
        }

        public void SetZoom(int zoomLevel)
        {
            // Setting INITIAL_ZOOM first means a request for the level already shown still passes
            // through a different value, unless that level is INITIAL_ZOOM itself.
            ZoomLevel = INITIAL_ZOOM;
            ZoomLevel = zoomLevel;

        }
    }
}
