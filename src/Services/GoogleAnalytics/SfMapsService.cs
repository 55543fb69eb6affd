/*
 * Creates a TorneRiaMap and subscribes the caller's three handlers to the zoom, coordinate and
 * marker-selection events of its TorneriaOSMMapLayer, returning the wired map.
 */
using CyreDor.SfMaps.Map;
using Syncfusion.SfMaps.XForms;
using System;

namespace CyreDor.Services.GoogleAnalytics
{
    public class SfMapsService : ISfMapsService
    {
        public TorneRiaMap InitMap(
            EventHandler<ZoomLevelChangingEventArgs> zoomLevelChangingEvent,
            EventHandler<GeoCoordinateChangedEventArgs> geoCoordinateChangedEvent,
            EventHandler<MarkerSelectedEventArgs> markerSelectedEvent)
        {
            TorneRiaMap map = new TorneRiaMap();

            ImageryLayer torneriaLayer = map.TorneriaOSMMapLayer;
            // Each call builds a fresh map, so no handlers carry over from earlier maps; a null
            // handler adds no subscription.
            torneriaLayer.ZoomLevelChanging += zoomLevelChangingEvent; ;
            torneriaLayer.GeoCoordinateChanged += geoCoordinateChangedEvent;
            torneriaLayer.MarkerSelected += markerSelectedEvent;

            return map;
        }
    }
}
