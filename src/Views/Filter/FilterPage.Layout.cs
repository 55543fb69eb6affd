/*
 * Builds the filter page in code: page resources for templates, a custom back and reset title bar,
 * scrolling criteria sections, and a pinned results button.
 */
using CyreDor.Controls;
using CyreDor.Converters;
using CyreDor.DataTemplates;
using CyreDor.Resources;
using CyreDor.ViewModels.Filter;
using CyreDor.Views.Base;
using Xamarin.Forms;

namespace CyreDor.Views.Filter
{
    public partial class FilterPage : PageBase<FilterViewModel>
    {
        private void InitializeComponent()
        {
            var checkboxListTemplate = CreateSelectedCheckBoxListTemplate();
            var priceTemplate = CreateSelectedPriceRangeTemplate();
            var bedroomTemplate = CreateBedroomLayoutTemplate();
            var filterTemplateSelector = new FilterTemplateSelector
            {
                CheckboxListTemplate = checkboxListTemplate,
                PriceTemplate = priceTemplate,
                BedroomTemplate = bedroomTemplate
            };

            Resources = new ResourceDictionary
            {
                { "stringCaseConverter", new StringCaseConverter() },
                { "checkboxListTemplate", checkboxListTemplate },
                { "PriceTemplate", priceTemplate },
                { "BedroomTemplate", bedroomTemplate },
                { "filterTemplateSelector", filterTemplateSelector }
            };

            SetBinding(TitleProperty, new Binding("Title"));
            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, true);

            // Navigation bar
            var backButton = new ImageButton { Source = "back_arrow" };
            backButton.SetBinding(ImageButton.CommandProperty, new Binding("BackButtonCommand"));

            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BackButtonCommand"));
            var backLabel = new Label
            {
                Style = GetStyle("navbar"),
                Text = Strings.Back,
                VerticalTextAlignment = TextAlignment.Center
            };
            backLabel.GestureRecognizers.Add(backTap);

            var backLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            backLayout.Children.Add(backButton);
            backLayout.Children.Add(backLabel);

            var resetButton = new Button
            {
                Style = GetStyle("navbarButton"),
                Text = Strings.Reset
            };
            resetButton.SetBinding(Button.CommandProperty, new Binding("ResetCommand"));

            var resetLayout = new StackLayout { HorizontalOptions = LayoutOptions.EndAndExpand };
            resetLayout.Children.Add(resetButton);

            var navbarRow = new StackLayout { Orientation = StackOrientation.Horizontal };
            navbarRow.Children.Add(backLayout);
            navbarRow.Children.Add(resetLayout);

            var titleView = new StackLayout();
            titleView.Children.Add(navbarRow);
            NavigationPage.SetTitleView(this, titleView);

            // Page content
            var root = new StackLayout { Spacing = 0 };

            var topSeparator = new BoxView
            {
                Style = GetStyle("separator"),
                IsVisible = Device.RuntimePlatform == Device.Android,
                Margin = new Thickness(0)
            };
            root.Children.Add(topSeparator);

            var scrollContent = new StackLayout { Spacing = 0 };

            var criteriaContainer = new StackLayout
            {
                Style = GetStyle("container"),
                Spacing = 0
            };

            var searchCriteriaLayout = new StackLayout { Style = GetStyle("container") };
            searchCriteriaLayout.Children.Add(new Label
            {
                Style = GetStyle("H1"),
                Text = Strings.Filters_SearchCriterias
            });
            var filtersLayout = new StackLayout { Spacing = 0 };
            filtersLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("FilterViewModelCollection"));
            BindableLayout.SetItemTemplateSelector(filtersLayout, filterTemplateSelector);
            searchCriteriaLayout.Children.Add(filtersLayout);
            searchCriteriaLayout.Children.Add(new BoxView { Style = GetStyle("separator") });
            criteriaContainer.Children.Add(searchCriteriaLayout);

            var typesLayout = new StackLayout { Style = GetStyle("container") };
            typesLayout.Children.Add(new Label
            {
                Style = GetStyle("H2"),
                Text = "Types"
            });
            var listingTypes = new CheckboxList();
            listingTypes.SetBinding(BindingContextProperty, new Binding("ListingTypeViewModel"));
            var listingTypesLayout = new StackLayout();
            listingTypesLayout.Children.Add(listingTypes);
            typesLayout.Children.Add(listingTypesLayout);
            typesLayout.Children.Add(new BoxView { Style = GetStyle("separator") });
            criteriaContainer.Children.Add(typesLayout);

            var priceLayout = new StackLayout { Style = GetStyle("container") };
            priceLayout.Children.Add(new Label
            {
                Style = GetStyle("H2"),
                Text = Strings.Price
            });
            criteriaContainer.Children.Add(priceLayout);

            scrollContent.Children.Add(criteriaContainer);

            if (Device.RuntimePlatform == Device.iOS)
            {
                var priceSlider = new RangeSlider();
                priceSlider.SetBinding(BindingContextProperty, new Binding("PriceRangeSliderViewModel"));
                var priceSliderLayout = new StackLayout
                {
                    Style = GetStyle("container"),
                    Spacing = 0
                };
                priceSliderLayout.Children.Add(priceSlider);
                scrollContent.Children.Add(priceSliderLayout);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                var priceSlider = new RangeSlider();
                priceSlider.SetBinding(BindingContextProperty, new Binding("PriceRangeSliderViewModel"));
                scrollContent.Children.Add(priceSlider);
            }

            var detailsContainer = new StackLayout
            {
                Style = GetStyle("container"),
                Padding = new Thickness(15, -10, 15, 15)
            };

            var priceSeparatorLayout = new StackLayout { Spacing = 0 };
            if (Device.RuntimePlatform == Device.iOS)
            {
                var priceSeparatorContainer = new StackLayout
                {
                    Style = GetStyle("container"),
                    Spacing = 0
                };
                priceSeparatorContainer.Children.Add(new BoxView
                {
                    Style = GetStyle("separator"),
                    Margin = new Thickness(0, -15, 0, 0)
                });
                priceSeparatorLayout.Children.Add(priceSeparatorContainer);
            }
            else if (Device.RuntimePlatform == Device.Android)
            {
                priceSeparatorLayout.Children.Add(new BoxView { Style = GetStyle("separator") });
            }
            detailsContainer.Children.Add(priceSeparatorLayout);

            var bedroomsLayout = new StackLayout { Style = GetStyle("container") };
            bedroomsLayout.Children.Add(new Label
            {
                Style = GetStyle("H2"),
                Text = Strings.Filters_Bedrooms
            });
            var bedrooms = new Bedrooms();
            bedrooms.SetBinding(BindingContextProperty, new Binding("BedroomSelectorViewModel"));
            bedroomsLayout.Children.Add(bedrooms);
            bedroomsLayout.Children.Add(new BoxView { Style = GetStyle("separator") });
            detailsContainer.Children.Add(bedroomsLayout);

            var featuresLayout = new StackLayout { Style = GetStyle("container") };
            featuresLayout.Children.Add(new Label
            {
                Style = GetStyle("H2"),
                Text = Strings.Filters_Features
            });
            var features = new CheckboxList();
            features.SetBinding(BindingContextProperty, new Binding("ListingFeatureViewModel"));
            var featuresListLayout = new StackLayout();
            featuresListLayout.Children.Add(features);
            featuresLayout.Children.Add(featuresListLayout);
            featuresLayout.Children.Add(new BoxView { Style = GetStyle("separator") });
            detailsContainer.Children.Add(featuresLayout);

            var displayOnlyLayout = new StackLayout { Style = GetStyle("container") };
            displayOnlyLayout.Children.Add(new Label
            {
                Style = GetStyle("H2"),
                Text = Strings.Filters_DisplayOnly
            });
            var displayOnly = new CheckboxList();
            displayOnly.SetBinding(BindingContextProperty, new Binding("DisplayOnlyViewModel"));
            var displayOnlyListLayout = new StackLayout();
            displayOnlyListLayout.Children.Add(displayOnly);
            displayOnlyLayout.Children.Add(displayOnlyListLayout);
            displayOnlyLayout.Children.Add(new BoxView { Style = GetStyle("separator") });
            detailsContainer.Children.Add(displayOnlyLayout);

            scrollContent.Children.Add(detailsContainer);

            root.Children.Add(new ScrollView { Content = scrollContent });

            var resultsButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Yellow,
                TextColor = Color.Black,
                Text = Strings.Filters_DisplayResults
            };
            resultsButton.SetBinding(Button.CommandProperty, new Binding("FilterResultCommand"));

            var resultsFrame = new ShadowFrame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Content = resultsButton
            };

            var footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0, 10, 10)
            };
            footer.Children.Add(resultsFrame);
            root.Children.Add(footer);

            Content = root;
        }

        private static Style GetStyle(string key)
        {
            return (Style)Application.Current.Resources[key];
        }
    }
}
