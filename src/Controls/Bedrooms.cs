/*
 * Builds a horizontal row of a minus button, a centred label and a plus button, each tied by
 * binding path to the inherited binding context. The control keeps no count or limits of its own,
 * so both live entirely in the bound model.
 */
using Xamarin.Forms;

namespace CyreDor.Controls
{
    /// <summary>
    /// The minimum number of bedrooms with − and + buttons; the binding context is a
    /// BedroomSelectorViewModel.
    /// </summary>
    public class Bedrooms : ContentView
    {
        public Bedrooms()
        {
            var decrement = new Button { Text = "−", WidthRequest = 50 };
            // The path is a plain string, so a misspelt name raises no error and leaves the button
            // without a command.
            decrement.SetBinding(Button.CommandProperty, "DecrementCommand");

            // The "default" style must exist in the application resources, or the lookup throws
            // while the control is being built.
            var name = new Label
            {
                Style = (Style)Application.Current.Resources["default"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            name.SetBinding(Label.TextProperty, "BedroomDisplayName");

            var increment = new Button { Text = "+", WidthRequest = 50 };
            increment.SetBinding(Button.CommandProperty, "IncrementCommand");

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { decrement, name, increment }
            };
        }
    }
}
