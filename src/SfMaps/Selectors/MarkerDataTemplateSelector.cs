/*
 * Picks a marker's template by comparing the simple name of its runtime type with the marker class
 * names, with one template property for each marker kind. Because the match is by exact name, a
 * subclass of a listed marker that has its own name gets the fallback, ResidentialTemplate. A
 * template property left unset is returned as null.
 */
using CyreDor.SfMaps.Markers;
using Xamarin.Forms;

namespace CyreDor.SfMaps.Selectors
{
    public class MarkerDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ResidentialTemplate { get; set; }
        public DataTemplate CurrentPositionTemplate { get; set; }
        public DataTemplate LotTemplate { get; set; }
        public DataTemplate NewTemplate { get; set; }
        public DataTemplate CommercialTemplate { get; set; }
        public DataTemplate MultiplexTemplate { get; set; }
        public DataTemplate StackedCondominiumTemplate { get; set; }
        public DataTemplate ClusterTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var itemTypeName = item.GetType().Name;

            switch (itemTypeName)
            {
                case nameof(ResidentialMarker):
                    return ResidentialTemplate;
                case nameof(LotMarker):
                    return LotTemplate;
                case nameof(NewMarker):
                    return NewTemplate;
                case nameof(ClusterMarker):
                    return ClusterTemplate;
                case nameof(CommercialMarker):
                    return CommercialTemplate;
                case nameof(MultiplexMarker):
                    return MultiplexTemplate;
                case nameof(CurrentPositionMarker):
                    return CurrentPositionTemplate;
                // Any unmatched type, including subclasses of the listed markers, is drawn as
                // residential.
                default:
                    return ResidentialTemplate;
            }
        }
    }
}
