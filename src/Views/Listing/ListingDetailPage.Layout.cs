/*
 * Builds the listing detail page in code: a header grid layering the photo carousel, shade,
 * actions and description overlay, then an information card, a three-button segmented control, an
 * empty partial container and a pinned contact button.
 */
using System;
using Autofac;
using CyreDor.Controls;
using CyreDor.Converters;
using CyreDor.Core;
using CyreDor.Helpers;
using CyreDor.Resources;
using CyreDor.ViewModels.Listing;
using CyreDor.Views.Base;
using CyreDor.Views.Listing.Partials;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace CyreDor.Views.Listing
{
    // -- Core listing detail page, holds three differents partials {description, costs, map} into a
    // -- single container that can be used to switch between partials
    public partial class ListingDetailPage : PageBase<ListingDetailViewModel>
    {
        /// <summary>
        /// Assigned in InitializeComponent; the carousel item template reads it when each item is
        /// built, to bind commands to the page's view model.
        /// </summary>
        private CarouselView Carousel;
        private StackLayout SegmentedControlContainer;
        private StackLayout DescriptionButton;
        private StackLayout CostsButton;
        private StackLayout MapButton;
        private StackLayout PartialContainer;
    
        public ListingDetailPage()
        {
            InitializeComponent();
        }
        
        private static T GetApplicationResource<T>(string key)
        {
            return (T) Application.Current.Resources[key];
        }

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "visibilityConverter", new Converters.VisibilityConverter() },
                { "stringCaseConverter", new StringCaseConverter() }
            };

            this.SetBinding(TitleProperty, "Title");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            // -- Header: photo carousel with back, favorite and share actions and the description overlay
            Carousel = new CarouselView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = LoadCarouselItemTemplate()
            };
            Carousel.PositionChanged += Carousel_OnPositionChanged;
            Carousel.SetBinding(VisualElement.HeightRequestProperty, "ImageHeight");
            Carousel.SetBinding(ItemsView.ItemsSourceProperty, "CarouselItems");

            var photoShade = new Image
            {
                Source = "photoshade",
                Aspect = Aspect.Fill,
                HeightRequest = 100,
                VerticalOptions = LayoutOptions.Start,
                InputTransparent = true,
                Opacity = 0.35
            };

            var goBackTap = new TapGestureRecognizer();
            goBackTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackToListingCommand");
            var goBackButton = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(20, 20, 30, 30),
                Scale = 1.2,
                Children = { new Image { Source = "back_arrow_white.png" } }
            };
            goBackButton.GestureRecognizers.Add(goBackTap);

            var favoriteTap = new TapGestureRecognizer();
            favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, "AddToFavoriteCommand");
            var starredImage = new Image();
            starredImage.SetBinding(Image.SourceProperty, "StarredImage");
            var favoriteButton = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 0),
                Padding = new Thickness(0),
                Children = { starredImage }
            };
            favoriteButton.GestureRecognizers.Add(favoriteTap);

            var shareTap = new TapGestureRecognizer();
            shareTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShareCommand");
            var shareButton = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children =
                {
                    new Image { Margin = new Thickness(10, 12, 10, 0), Source = "fiche_share.png" }
                }
            };
            shareButton.GestureRecognizers.Add(shareTap);

            var headerActions = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 10, 0),
                Children = { favoriteButton, shareButton }
            };

            var descriptionLabel = new Label
            {
                FontFamily = GetApplicationResource<OnPlatform<string>>("ProximaNova-Semibold"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                Margin = new Thickness(30, 40, 60, 0)
            };
            descriptionLabel.SetBinding(Label.TextProperty, "ItemSelectedDescription");

            var descriptionOverlay = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#BB000000"),
                Children =
                {
                    new Image
                    {
                        Margin = new Thickness(0, 40, 0, 0),
                        Source = "back_arrow_white.png",
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Start,
                        Rotation = 270,
                        Scale = 1.5
                    },
                    descriptionLabel
                }
            };

            var closeDescriptionTap = new TapGestureRecognizer();
            closeDescriptionTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseDescriptionCommand");
            var descriptionContainer = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { descriptionOverlay }
            };
            descriptionContainer.SetBinding(VisualElement.OpacityProperty, "DescriptionOpacity");
            descriptionContainer.SetBinding(VisualElement.InputTransparentProperty, "DescriptionInputTransparent");
            descriptionContainer.GestureRecognizers.Add(closeDescriptionTap);

            var header = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };
            header.Children.Add(Carousel);
            header.Children.Add(photoShade);
            header.Children.Add(goBackButton);
            header.Children.Add(headerActions);
            header.Children.Add(descriptionContainer);

            // -- Listing information card: price, number, title, address and tags
            var priceLabel = new Label
            {
                FontSize = 28,
                Style = GetApplicationResource<Style>("H1")
            };
            priceLabel.SetBinding(Label.TextProperty, "Listing.Price");

            var listingIdLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Style = GetApplicationResource<Style>("default")
            };
            listingIdLabel.SetBinding(Label.TextProperty, "ListingId", stringFormat: "N° {0:F0}");

            var titleLabel = new Label { Style = GetApplicationResource<Style>("H2") };
            titleLabel.SetBinding(Label.TextProperty, "Listing.Title");

            var addressLabel = new Label { Style = GetApplicationResource<Style>("default") };
            addressLabel.SetBinding(Label.TextProperty, "Listing.Address.DisplayFullAddress");

            var pricePrecisionLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                Style = GetApplicationResource<Style>("selectedFilter")
            };
            pricePrecisionLabel.SetBinding(Label.TextProperty, new Binding("Listing.PricePrecision", converter: (IValueConverter) Resources["stringCaseConverter"], converterParameter: "u"));

            var pricePrecisionTag = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 30),
                Children =
                {
                    new Frame
                    {
                        CornerRadius = 4,
                        HasShadow = false,
                        BackgroundColor = Color.FromHex("#58BF26"),
                        Padding = new Thickness(7),
                        Content = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children = { pricePrecisionLabel }
                        }
                    }
                }
            };
            pricePrecisionTag.SetBinding(VisualElement.IsVisibleProperty, new Binding("Listing.PricePrecision", converter: (IValueConverter) Resources["visibilityConverter"]));

            var virtualTourTap = new TapGestureRecognizer();
            virtualTourTap.SetBinding(TapGestureRecognizer.CommandProperty, "VirtualTourTapCommand");
            var virtualTourTag = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 30),
                Children =
                {
                    new Frame
                    {
                        CornerRadius = 4,
                        HasShadow = false,
                        BackgroundColor = Color.FromHex("#00C6FF"),
                        Padding = new Thickness(7),
                        Content = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Children =
                            {
                                new Label
                                {
                                    VerticalOptions = LayoutOptions.Center,
                                    Style = GetApplicationResource<Style>("selectedFilter"),
                                    Text = Strings.VirtualTourTitle
                                }
                            }
                        }
                    }
                }
            };
            virtualTourTag.SetBinding(VisualElement.IsVisibleProperty, "HasVirtualTour");
            virtualTourTag.GestureRecognizers.Add(virtualTourTap);

            var listingInfo = new StackLayout
            {
                Style = GetApplicationResource<Style>("container"),
                Children =
                {
                    new StackLayout
                    {
                        Padding = new Thickness(10, 15, 10, 5),
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = { priceLabel, listingIdLabel }
                    },
                    new StackLayout
                    {
                        Padding = new Thickness(10, 15, 10, 5),
                        Children = { titleLabel }
                    },
                    new StackLayout
                    {
                        Padding = new Thickness(10, 15, 10, 5),
                        Orientation = StackOrientation.Horizontal,
                        Children = { addressLabel }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Margin = new Thickness(10, 0, 5, 0),
                        Children = { pricePrecisionTag, virtualTourTag }
                    }
                }
            };

            var listingInfoCard = new Grid { Margin = new Thickness(0, -5, 0, 0) };
            listingInfoCard.Children.Add(new Frame
            {
                Margin = new Thickness(0, 0, 20, 0),
                BorderColor = Color.Transparent,
                HasShadow = false,
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            });
            listingInfoCard.Children.Add(new Frame
            {
                Margin = new Thickness(0, 0, 0, 20),
                BorderColor = Color.White,
                HasShadow = false,
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            });
            listingInfoCard.Children.Add(new Frame
            {
                Margin = new Thickness(0, 20, 0, 0),
                VerticalOptions = LayoutOptions.Fill,
                HasShadow = false,
                BorderColor = Color.Transparent,
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            });
            listingInfoCard.Children.Add(new Frame
            {
                Margin = new Thickness(20, 0, 0, 0),
                VerticalOptions = LayoutOptions.Fill,
                HasShadow = false,
                BorderColor = Color.Transparent,
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.White
            });
            listingInfoCard.Children.Add(listingInfo);

            // -- Segmented control switching between the description, costs and map partials
            var descriptionTap = new TapGestureRecognizer();
            descriptionTap.Tapped += SegmentedControlSectionTapped;
            DescriptionButton = new StackLayout
            {
                ClassId = "0",
                Style = GetApplicationResource<Style>("selectedPartialContainerButton"),
                Children =
                {
                    new Label
                    {
                        Style = GetApplicationResource<Style>("selectedPartialLabelButton"),
                        Text = Strings.ListingDetail_Description
                    },
                    new Frame
                    {
                        WidthRequest = 2,
                        Margin = new Thickness(25, 0, 25, 0),
                        Style = GetApplicationResource<Style>("selectedPartialFrameButton")
                    }
                }
            };
            DescriptionButton.GestureRecognizers.Add(descriptionTap);

            var descriptionSegment = new Grid();
            descriptionSegment.Children.Add(new BoxView { Style = GetApplicationResource<Style>("selectedBoxViewButton") });
            var descriptionButtonGrid = new Grid { Margin = new Thickness(1, 1, 1, 0) };
            descriptionButtonGrid.Children.Add(DescriptionButton);
            descriptionSegment.Children.Add(descriptionButtonGrid);

            var costsTap = new TapGestureRecognizer();
            costsTap.Tapped += SegmentedControlSectionTapped;
            CostsButton = new StackLayout
            {
                ClassId = "1",
                Style = GetApplicationResource<Style>("partialContainerButton"),
                Children =
                {
                    new Label
                    {
                        Style = GetApplicationResource<Style>("partialLabelButton"),
                        Text = Strings.ListingDetail_Costs
                    },
                    new Frame { Style = GetApplicationResource<Style>("partialFrameButton") }
                }
            };
            CostsButton.GestureRecognizers.Add(costsTap);

            var costsSegment = new Grid();
            costsSegment.Children.Add(new BoxView { Style = GetApplicationResource<Style>("boxViewButton") });
            var costsButtonGrid = new Grid { Margin = new Thickness(1, 1, 1, 0) };
            costsButtonGrid.Children.Add(CostsButton);
            costsSegment.Children.Add(costsButtonGrid);

            var mapTap = new TapGestureRecognizer();
            mapTap.Tapped += SegmentedControlSectionTapped;
            MapButton = new StackLayout
            {
                ClassId = "2",
                Style = GetApplicationResource<Style>("partialContainerButton"),
                Children =
                {
                    new Label
                    {
                        Style = GetApplicationResource<Style>("partialLabelButton"),
                        Text = Strings.ListingDetail_Map
                    },
                    new Frame { Style = GetApplicationResource<Style>("partialFrameButton") }
                }
            };
            MapButton.GestureRecognizers.Add(mapTap);

            var mapSegment = new Grid();
            mapSegment.Children.Add(new BoxView { Style = GetApplicationResource<Style>("boxViewButton") });
            var mapButtonGrid = new Grid { Margin = new Thickness(1, 1, 1, 0) };
            mapButtonGrid.Children.Add(MapButton);
            mapSegment.Children.Add(mapButtonGrid);

            SegmentedControlContainer = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { descriptionSegment, costsSegment, mapSegment }
            };
            Grid.SetColumn(SegmentedControlContainer, 0);
            Grid.SetRow(SegmentedControlContainer, 0);

            var segmentedControlGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };
            segmentedControlGrid.Children.Add(SegmentedControlContainer);

            var segmentedControlBar = new StackLayout
            {
                Padding = new Thickness(0, 20, 0, 0),
                BackgroundColor = Color.FromHex("#F6F6F6"),
                Children = { segmentedControlGrid }
            };

            PartialContainer = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.White
            };

            // -- Contact owner button pinned below the scrollable content
            var contactButton = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Yellow,
                TextColor = Color.Black,
                Text = Strings.ListingDetail_ContactOwner
            };
            contactButton.SetBinding(Button.CommandProperty, "ContactCommand");

            Content = new StackLayout
            {
                Children =
                {
                    new ScrollView
                    {
                        Content = new StackLayout
                        {
                            Spacing = 0,
                            Children =
                            {
                                new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Orientation = StackOrientation.Horizontal,
                                    Children = { header }
                                },
                                listingInfoCard,
                                segmentedControlBar,
                                PartialContainer
                            }
                        }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Margin = new Thickness(15, 0, 15, 15),
                        Children =
                        {
                            new ShadowFrame
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Padding = new Thickness(0),
                                Content = contactButton
                            }
                        }
                    }
                }
            };
        }
    }
}
