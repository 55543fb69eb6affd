/*
 * Code-behind for the filter page, which builds parts of its UI in code rather than XAML. The
 * constructor binds the page to its view model, and each appearance of the page is passed on to
 * that view model. The template methods build the filter chips and the wrapping bedroom layout.
 * They style these through FindStyle, which checks the page's resources first, then the
 * application's, and returns null when the key is in neither.
 */
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Threading.Tasks;
using CyreDor.Views.Base;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI.XamForms;
using System.Reactive.Linq;

namespace CyreDor.Views.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPage : PageBase<ViewModels.Filter.FilterViewModel>
    {
        public FilterPage()
        {
            InitializeComponent();
            // Set after InitializeComponent so the string bindings declared in XAML resolve
            // against the view model.
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The base handler runs first, then the view model is told on every appearance, which
            // can happen more than once per page instance.
            ViewModel.OnAppearing();
        }

        /// <summary>
        /// Builds a chip per selected price item. The label binds to the item's Text, but the
        /// remove command is read through priceLayout, because each chip's own BindingContext is
        /// the item, not the view model.
        /// </summary>
        private DataTemplate CreatePriceRangeItemTemplate(FlexLayout priceLayout)
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(0, 5, 5, 0)
                };

                var frame = new Frame { Style = FindStyle("selectedFilterFrame") };

                var content = new StackLayout { Orientation = StackOrientation.Horizontal };

                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Style = FindStyle("selectedFilter")
                };
                label.SetBinding(Label.TextProperty, "Text");
                content.Children.Add(label);

                var removeButton = new ImageButton
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Source = "clear_filter"
                };
                removeButton.SetBinding(ImageButton.CommandProperty,
                    new Binding("BindingContext.RemoveFromSelectedFilterCommand", source: priceLayout));
                content.Children.Add(removeButton);

                frame.Content = content;
                container.Children.Add(frame);
                return container;
            });
        }

        private DataTemplate CreateBedroomLayoutTemplate()
        {
            return new DataTemplate(() =>
            {
                var bedroomLayout = new FlexLayout
                {
                    StyleId = "BedroomLayout",
                    Direction = FlexDirection.Row,
                    AlignItems = FlexAlignItems.Start,
                    AlignContent = FlexAlignContent.Start,
                    JustifyContent = FlexJustify.Start,
                    Wrap = FlexWrap.Wrap
                };
                // The path "SelectedBedroom" resolves against whatever BindingContext the
                // generated layout inherits.
                bedroomLayout.SetBinding(BindableLayout.ItemsSourceProperty, "SelectedBedroom");
                BindableLayout.SetItemTemplate(bedroomLayout, CreateBedroomItemTemplate(bedroomLayout));
                return bedroomLayout;
            });
        }

        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // Using "as" turns a non-Style resource into null rather than an exception, and
                // the lookup stops here without checking application resources.
                return value as Style;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            // A null result leaves the control's Style unset.
            return null;
        }
    }
}
