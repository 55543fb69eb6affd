/*
 * Provides an ad slot with two bindable string settings and draws it as a light grey box that
 * fills the row's width at a fixed height.
 */
using Xamarin.Forms;

namespace CyreDor.Controls
{
    /// <summary>
    /// An ad banner slot; with no ad network here it shows a plain placeholder of banner size.
    /// </summary>
    public class AdView : ContentView
    {
        /// <summary>
        /// Backing field for AdUnitId, so the value can come from a binding or a style.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty =
            BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(AdView));

        public static readonly BindableProperty InventoryTypeProperty =
            BindableProperty.Create(nameof(InventoryType), typeof(string), typeof(AdView));

        public string AdUnitId
        {
            get => (string)GetValue(AdUnitIdProperty);
            set => SetValue(AdUnitIdProperty, value);
        }

        public string InventoryType
        {
            get => (string)GetValue(InventoryTypeProperty);
            set => SetValue(InventoryTypeProperty, value);
        }

        public AdView()
        {
            // Content is set once here, and neither property changes what is drawn: the box is
            // always 50 units tall and stretches across the row.
            Content = new BoxView
            {
                Color = Color.FromHex("#f6f6f6"),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }
    }
}
