/*
 * Builds the filter page's data templates that show the currently selected checkbox filters and
 * price range as wrapping rows of chips. Each checkbox chip shows its item's Text through a
 * converter and has a clear button that sends that item to the page-level
 * RemoveFromSelectedFilterCommand. Styles and the converter are resolved by FindStaticResource,
 * which checks page resources and then application resources.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CyreDor.ViewModels.Filter;
using CyreDor.Views.Base;
using Xamarin.Forms;

namespace CyreDor.Views.Filter
{
    [DesignTimeVisible(false)]
    public partial class FilterPage : PageBase<FilterViewModel>
    {
        /// <summary>
        /// The template's root binds to SelectedCheckBoxList on whatever binding context the
        /// template receives, and wraps chips onto new rows when they overflow.
        /// </summary>
        private DataTemplate CreateSelectedCheckBoxListTemplate()
        {
            return new DataTemplate(() =>
            {
                var checkBoxListLayout = new FlexLayout
                {
                    StyleId = "checkBoxListLayout",
                    Direction = FlexDirection.Row,
                    AlignItems = FlexAlignItems.Start,
                    AlignContent = FlexAlignContent.Start,
                    JustifyContent = FlexJustify.Start,
                    Wrap = FlexWrap.Wrap
                };
                checkBoxListLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SelectedCheckBoxList"));
                // The lambda captures this particular layout instance, so every chip it creates
                // can bind back to the layout that holds it.
                BindableLayout.SetItemTemplate(checkBoxListLayout, new DataTemplate(() => CreateSelectedCheckBoxItem(checkBoxListLayout)));
                return checkBoxListLayout;
            });
        }

        private View CreateSelectedCheckBoxItem(FlexLayout checkBoxListLayout)
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindStaticResource("selectedFilter")
            };
            // The value converter and the parameter "u" come from the resource lookup, and the
            // converter is applied to each item's Text.
            label.SetBinding(Label.TextProperty, new Binding(
                "Text",
                converter: (IValueConverter)FindStaticResource("stringCaseConverter"),
                converterParameter: "u"));

            var clearButton = new ImageButton
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = "clear_filter"
            };
            // Each chip's binding context is its list item, so the command is reached through the
            // layout's BindingContext, the object that owns the list. Without the explicit source
            // it would resolve against the item.
            clearButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.RemoveFromSelectedFilterCommand", source: checkBoxListLayout));
            // The path "." passes the item itself, which tells the command which selection to
            // remove.
            clearButton.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));

            var frame = new Frame
            {
                Style = (Style)FindStaticResource("selectedFilterFrame"),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(0),
                    Children = { label, clearButton }
                }
            };

            // The 5-unit top and right padding spaces chips apart when they wrap.
            return new StackLayout
            {
                Padding = new Thickness(0, 5, 5, 0),
                Orientation = StackOrientation.Horizontal,
                Children = { frame }
            };
        }

        private DataTemplate CreateSelectedPriceRangeTemplate()
        {
            return new DataTemplate(() =>
            {
                var priceLayout = new FlexLayout
                {
                    StyleId = "PriceLayout",
                    Direction = FlexDirection.Row,
                    AlignItems = FlexAlignItems.Start,
                    AlignContent = FlexAlignContent.Start,
                    JustifyContent = FlexJustify.Start,
                    Wrap = FlexWrap.Wrap
                };
                priceLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SelectedPriceRange"));
                // Unlike the checkbox list, the item template is built here once and receives the
                // layout, not a factory lambda.
                BindableLayout.SetItemTemplate(priceLayout, CreatePriceRangeItemTemplate(priceLayout));
                return priceLayout;
            });
        }

        /// <summary>
        /// A page key shadows an application key with the same name.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // Callers cast the result directly, so a missing key fails here with its name when a
            // chip is instantiated.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
