/*
 * Builds the map control, taking the caller's handlers for zoom level changes, geo-coordinate
 * changes and marker selection.
 */
using CyreDor.SfMaps.Map;
using Syncfusion.SfMaps.XForms;
using System;

namespace CyreDor.Services.GoogleAnalytics
{
    public interface ISfMapsService
    {
        TorneRiaMap InitMap(
            EventHandler<ZoomLevelChangingEventArgs> zoomLevelChangingEvent,
            EventHandler<GeoCoordinateChangedEventArgs> geoCoordinateChangedEvent,
            EventHandler<MarkerSelectedEventArgs> markerSelectedEvent);
    }
}
