/*
 * Builds the template for selected bedroom tags: each item is a framed, upper-cased label with a
 * clear button whose command comes from the enclosing layout's binding context. Styles and
 * converters are looked up in page resources first, then application resources.
 */
using Xamarin.Forms;

namespace CyreDor.Views.Filter
{
    public partial class FilterPage
    {
        /// <summary>
        /// The factory captures bedroomLayout, so every tag it creates binds its clear command to
        /// that one layout.
        /// </summary>
        private DataTemplate CreateBedroomItemTemplate(FlexLayout bedroomLayout)
        {
            return new DataTemplate(() =>
            {
                var filterLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = (Style)FindTemplateResource("selectedFilter")
                };
                // Of the keys used here, only "stringCaseConverter" is a page resource;
                // "selectedFilter" and "selectedFilterFrame" resolve from the application.
                filterLabel.SetBinding(Label.TextProperty,
                    new Binding("Text",
                        converter: (IValueConverter)FindTemplateResource("stringCaseConverter"),
                        converterParameter: "u"));

                var clearFilterButton = new ImageButton
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Source = ImageSource.FromFile("clear_filter")
                };
                // The path walks through the layout's BindingContext, so the command is found on
                // the layout's view model, not on the tag's item.
                clearFilterButton.SetBinding(ImageButton.CommandProperty,
                    new Binding("BindingContext.RemoveFromSelectedFilterCommand", source: bedroomLayout));

                var selectedFilterFrame = new Frame
                {
                    Style = (Style)FindTemplateResource("selectedFilterFrame"),
                    Content = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            filterLabel,
                            clearFilterButton
                        }
                    }
                };

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 5, 5, 0),
                    Children =
                    {
                        selectedFilterFrame
                    }
                };
            });
        }

        /// <summary>
        /// This runs each time a tag is built, not at page construction. A key absent from the page
        /// reaches the application indexer, which throws KeyNotFoundException if the key is missing
        /// there too.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
