/*
 * Builds the per-photo template for the listing carousel: a two-row grid in which the image spans
 * both rows and a bottom strip overlays it with a photo icon, the item's index text and a
 * description arrow. Taps bind to commands on the carousel's binding context while passing item
 * values. Each item gets its own name scope that exposes the image as "CardImg".
 */
using System;
using System.Reactive.Linq;
using CyreDor.ViewModels;
using CyreDor.ViewModels.Listing;
using CyreDor.Views.Base;
using FFImageLoading.Forms;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Markup;
using Xamarin.Forms.Xaml;

namespace CyreDor.Views.Listing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListingDetailPage : PageBase<ListingDetailViewModel>
    {
        /// <summary>
        /// The factory lambda reads the Carousel field only when an item is built. The layout calls
        /// this method inside Carousel's own initializer, while the field is still null, so
        /// creating these bindings outside the lambda would bind them to a null source.
        /// </summary>
        private DataTemplate LoadCarouselItemTemplate()
        {
            // LOAD DATA TEMPLATE
            return new DataTemplate(() =>
            {
                // A tap anywhere on the item sends its Index to the full-screen viewer command;
                // source: Carousel makes the path resolve through the carousel's BindingContext
                // instead of the item.
                var carouselGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand, 
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    GestureRecognizers =
                    {
                        new TapGestureRecognizer()
                        .Bind(TapGestureRecognizer.CommandProperty, "BindingContext.GoToFullScreenViewerCommand", source: Carousel)
                        .Bind(TapGestureRecognizer.CommandParameterProperty, "Index"),
                    },
                    Children = {
                        new CachedImage
                        {
                            // Spanning both rows lets the image fill the whole cell while the
                            // auto-height strip in row 1 is drawn over its lower edge.
                            StyleId = "CardImg",
                            Aspect = Aspect.AspectFit,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            LoadingPlaceholder = "photo_loading.png",
                        }
                        .Bind(CachedImage.SourceProperty, "Source")
                        .RowSpan(2),
                        new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(22, 5, 22, 22),
                            HorizontalOptions = LayoutOptions.Fill,
                            GestureRecognizers =
                            {
                                new TapGestureRecognizer()
                                .Bind(TapGestureRecognizer.CommandProperty, "BindingContext.ShowDescriptionCommand", source: Carousel)
                                .Bind(TapGestureRecognizer.CommandParameterProperty, "ItemDescription"),
                            },
                            Children =
                            {
                                new Image()
                                {
                                    Margin = new Thickness(0, 0, 5, 0),
                                    Source = "ico_photos.png",
                                },
                                new Label
                                {
                                    VerticalTextAlignment = TextAlignment.Center,
                                    MinimumWidthRequest = 25,
                                    Style = (Style)Application.Current.Resources["carousel"],
                                }.Bind(Label.TextProperty, "ItemIndex"),
                                new Image()
                                {
                                    Margin = new Thickness(0,0,60,0),
                                    Source = "back_arrow_white.png",
                                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    VerticalOptions = LayoutOptions.EndAndExpand,
                                    Rotation = 90,
                                    Scale = 1.5,
                                }
                                .Bind(Image.IsVisibleProperty, "ItemDescription", converter: (IValueConverter)Resources["visibilityConverter"])
                                .Bind(Image.OpacityProperty, "BindingContext.DescriptionArrowOpacity", source: Carousel),
                            },
                        }
                        .Row(1)
                        .Column(0),
                    },
                };

                // A separate scope per item keeps the "CardImg" name from clashing between
                // carousel items, so a lookup by that name inside one item finds that item's own
                // image.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(carouselGrid, nameScope);
                // Children[0] is the CachedImage only because it is listed first; reordering the
                // children would register the wrong view.
                nameScope.RegisterName("CardImg", carouselGrid.Children[0]);

                // ROW DEFINITION
                carouselGrid.RowDefinitions.Add(new RowDefinition() {Height = GridLength.Star});
                // Row 0 takes the remaining height and row 1 sizes to the strip, so the strip sits
                // along the bottom of the image.
                carouselGrid.RowDefinitions.Add(new RowDefinition() {Height = GridLength.Auto});

                // COLUMN DEFINITION
                carouselGrid.ColumnDefinitions.Add(new ColumnDefinition() {Width = GridLength.Star});

                return carouselGrid;
            });
        }
    }
}
