/*
 * Forwards a price range slider's events to the view model: a change to either bound sends the new
 * value to the matching command, and finishing a drag runs the add-to-filter command. Each handler
 * casts BindingContext, so it must be a PriceRangeSliderViewModel.
 */
using System;
using CyreDor.ViewModels.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CyreDor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RangeSlider : ContentView
    {
        public RangeSlider()
        {
            InitializeComponent();
        }

        void Price_OnLowerValueChanged(object sender, EventArgs e)
        {
            var context = (PriceRangeSliderViewModel)BindingContext;
            // The cast throws unless the event comes from the library's RangeSlider.
            var price = (Xamarin.RangeSlider.Forms.RangeSlider)sender;

            context.LowerSliderCommand.Execute(price.LowerValue);
        }

        void Price_OnUpperValueChanged(object sender, EventArgs e)
        {
            var context = (PriceRangeSliderViewModel)BindingContext;
            var price = (Xamarin.RangeSlider.Forms.RangeSlider)sender;

            context.UpperSliderCommand.Execute(price.UpperValue);
        }

        void Price_OnDragCompleted(object sender, EventArgs e)
        {
            var context = (PriceRangeSliderViewModel)BindingContext;

            // No argument is passed, since the bounds reached the view model through the two
            // value-changed handlers above.
            context.AddToSelectedFilterCommand.Execute(null);
        }
    }
}
