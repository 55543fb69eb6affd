/*
 * Abstract base for listing markers that adds a bindable ListingId string, null by default and
 * two-way; each change copies the new id into the marker's Label through ToString.
 */
using Syncfusion.SfMaps.XForms;
using Xamarin.Forms;

namespace CyreDor.SfMaps.Markers
{
    public abstract class BaseMapMarker : MapMarker
    {
        public static readonly BindableProperty ListingIdProperty = BindableProperty.Create(
            nameof(ListingId),
            typeof(string),
            typeof(BaseMapMarker),
            null,
            BindingMode.TwoWay,
            propertyChanged: ListingIdPropertyChanged);

        public string ListingId
        {
            get => (string)GetValue(ListingIdProperty);
            set => SetValue(ListingIdProperty, value);
        }

        private static void ListingIdPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (BaseMapMarker)bindable;
            control.Label = newValue.ToString();
        }
    }
}
