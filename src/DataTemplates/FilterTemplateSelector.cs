/*
 * Chooses how each filter row is drawn from the type of its view model, with dedicated templates
 * for the price range and the bedroom selector.
 */
using CyreDor.ViewModels.Controls;
using CyreDor.ViewModels.Filter;
using Xamarin.Forms;

namespace CyreDor.DataTemplates
{
    public class FilterTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CheckboxListTemplate { get; set; }
        public DataTemplate PriceTemplate { get; set; }
        public DataTemplate BedroomTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch (item)
            {
                case PriceRangeSliderViewModel _:
                    return PriceTemplate;
                case BedroomSelectorViewModel _:
                    return BedroomTemplate;
                default:
                    // Every other item, null included, gets the check box list template.
                    return CheckboxListTemplate;
            }
        }
    }
}
