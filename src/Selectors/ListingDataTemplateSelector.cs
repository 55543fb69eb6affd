/*
 * Picks a list cell template: ListingListItemModel items get ListingTemplate, and every other
 * item, null included, gets AdTemplate.
 */
using CyreDor.Models.Api.Listing;
using Xamarin.Forms;

namespace CyreDor.Selectors
{
    public class ListingDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ListingTemplate { get; set; }
        public DataTemplate AdTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is ListingListItemModel)
            {
                return ListingTemplate;
            }
            return AdTemplate;
        }
    }
}
