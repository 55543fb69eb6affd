using System;
using CyreDor.Resources;
using CyreDor.SfMaps.Map;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyreDor.Views.Base;
using CyreDor.ViewModels.Map;

namespace CyreDor.Views.Map
{
    public partial class MapPage : PageBase<MapViewModel>
    {
        private Point _currentLocation { get; set; }

        /// <summary>
        /// Builds the whole page in code: after InitializeComponent, Content is replaced by a
        /// RelativeLayout, and each overlay is placed by constraints relative to the parent, the
        /// map or the white header band. Children are added in stacking order, so each later child
        /// draws above the earlier ones and the map stays at the bottom.
        /// </summary>
        public MapPage()
        {
            // Runs before Content is assigned below, so any content the XAML sets is replaced by
            // the RelativeLayout.
            InitializeComponent();
          
            var layout = new RelativeLayout();
            Content = layout;

            // The view model gets a reference to the same layout object that this constructor
            // fills, so both work on one view tree.
            ViewModel.Layout = layout;
            // The map comes from the view model and fills the parent's bounds, forming the base
            // layer under every overlay.
            var map = ViewModel.TorneRiaMap;
            layout.Children.Add(map, Constraint.RelativeToParent(parent => parent.X),
                              Constraint.RelativeToParent(parent => parent.Y),
                              Constraint.RelativeToParent(parent => parent.Width),
                              Constraint.RelativeToParent(parent => parent.Height));

            // This translucent band follows the map's X, Y and width, but its height is fixed at
            // 120 whatever the map's size.
            var whiteBox = new BoxView
            {
                Color = new Color(249, 249, 249),
                Opacity = 0.9
            };
            layout.Children.Add(whiteBox,
                Constraint.RelativeToView(map, (parent, view) => view.X),
                Constraint.RelativeToView(map, (parent, view) => view.Y),
                Constraint.RelativeToView(map, (parent, view) => view.Width),
                Constraint.RelativeToView(map, (parent, view) => 120) );

            var horizontalLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            // On iOS the header row gets 30 units of top padding instead of 0, which moves the
            // logo and the list toggle lower inside the band.
            if (Device.RuntimePlatform == Device.iOS)
            {
                horizontalLayout.Padding = new Thickness(20, 30, 20, 10);
            }
            else
            {
                horizontalLayout.Padding = new Thickness(20, 0, 20, 10);
            }

            var logoLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Image
                    {
                        Source = "logo_dp.png",
                        HorizontalOptions = LayoutOptions.Start
                    }
                }
            };
            horizontalLayout.Children.Add(logoLayout);
            // The tap recognizer is attached to this whole row rather than to the label or the
            // icon, so tapping either one runs ToggleListViewCommand.
            var toggleListLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 20, 0, 15),
                VerticalOptions = LayoutOptions.Center,
                ClassId = "MapListToggle"
            };

            var toggleListText = new Label
            {
                Text = Strings.List.ToUpper(),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Style = (Style)Application.Current.Resources["navbar"]
            };

            toggleListLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = ViewModel.ToggleListViewCommand });
            toggleListLayout.Children.Add(toggleListText);
            toggleListLayout.Children.Add(new Image
            {
                Source = "toggle_liste.png",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            });
            horizontalLayout.Children.Add(toggleListLayout);

            // The header row sits 10 units above the band's top and takes the band's height; for
            // example, a band at Y 0 with height 120 gives the row Y -10 and height 120.
            layout.Children.Add(horizontalLayout,
                            Constraint.RelativeToView(whiteBox, (parent, view) => view.X),
                            Constraint.RelativeToView(whiteBox, (parent, view) => view.Y - 10),
                            Constraint.RelativeToView(whiteBox, (parent, view) => view.Width),
                            Constraint.RelativeToView(whiteBox, (parent, view) => view.Height));

            // The search bar's Y comes from the band's height rather than from the map's position,
            // so it overlaps the band's lower part: 120 - 30 gives Y 90, and with height 60 it
            // spans 90 to 150.
            var searchBar = new Controls.SearchBar();
            layout.Children.Add(searchBar,
                            Constraint.RelativeToView(map, (parent, view) => view.X),
                            Constraint.RelativeToView(map, (parent, view) => whiteBox.Height - 30),
                            Constraint.RelativeToView(map, (parent, view) => view.Width),
                            Constraint.RelativeToView(map, (parent, view) => 60));

            // EndAndExpand on both axes pushes the two icons to the bottom-right corner of a box
            // that is 15 units narrower and shorter than the parent, which leaves a 15-unit inset
            // from the right and bottom edges.
            var verticalButtonLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    new Image
                    {
                        Source = "ico_proximit",
                        Margin = new Thickness(0,0,0,5),
                        GestureRecognizers =
                        {
                            new TapGestureRecognizer { Command = ViewModel.MoveToCurrentPositionCommand }
                        }
                    },
                    new Image
                    {
                        Source = "legende.png",
                        GestureRecognizers =
                        {
                            new TapGestureRecognizer { Command = ViewModel.ShowLegendCommand }
                        }
                    }
                }
            };
            layout.Children.Add(verticalButtonLayout,
                            Constraint.RelativeToParent(parent => parent.X),
                            Constraint.RelativeToParent(parent => parent.Y),
                            Constraint.RelativeToParent(parent => parent.Width - 15),
                            Constraint.RelativeToParent(parent => parent.Height - 15));

            // This banner is disabled and input-transparent, so it doesn't take taps meant for the
            // map. It appears only while the bound TooManyMarkers value is true.
            var container = new StackLayout
            {
                BackgroundColor = Color.White,
                InputTransparent = true,
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new Label
                    {
                        InputTransparent= true,
                        Text = Strings.ZoomIn,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Padding = new Thickness(10),
                        FontSize = 18,
                        FontFamily = "ProximaNova-Semibold"
                    }
                }
            };

            // These bindings resolve only once BindingContext is set at the end of the
            // constructor, and the child label inherits that context.
            container.SetBinding(IsVisibleProperty, "TooManyMarkers");
            container.Children[0].SetBinding(IsVisibleProperty, "TooManyMarkers");

            // Placed below the search bar: a 120-unit band gives Y 120 + 90 = 210, while the
            // search bar ends at 150.
            layout.Children.Add(container,
                            Constraint.RelativeToView(map, (parent, view) => view.X),
                            Constraint.RelativeToView(map, (parent, view) => whiteBox.Height + 90),
                            Constraint.RelativeToView(map, (parent, view) => view.Width),
                            Constraint.RelativeToView(map, (parent, view) => 60));

            // IsVisible is read once here, and the binding just below keeps it in step with
            // ActivityIndicatorVisible after that.
            var loadingFrame = new Frame
            {
                BackgroundColor = Color.White,
                Padding = 5,
                IsVisible = ViewModel.ActivityIndicatorVisible
            };
            loadingFrame.SetBinding(IsVisibleProperty, "ActivityIndicatorVisible");
            var loadingFrameActivityIndicator = new ActivityIndicator();
            // The spinner runs only while the same flag that shows its frame is true.
            loadingFrameActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "ActivityIndicatorVisible");
            loadingFrame.Content = loadingFrameActivityIndicator;

            // Only X and Y constraints are given, so the frame sizes itself. Its position is
            // centred using the indicator's measured size, which is taken again on each layout
            // pass; for example, a parent width of 400 and an indicator width of 40 give X = 200 -
            // 20 = 180.
            Func<RelativeLayout, double> getIndicatorWidth = (parent) => loadingFrameActivityIndicator.Measure(parent.Width, parent.Height).Request.Width;
            Func<RelativeLayout, double> getIndicatorHeight = (parent) => loadingFrameActivityIndicator.Measure(parent.Width, parent.Height).Request.Height;
            layout.Children.Add(loadingFrame,
                Constraint.RelativeToParent((parent) => parent.Width / 2 - getIndicatorWidth(parent) / 2),
                Constraint.RelativeToParent((parent) => parent.Height / 2 - getIndicatorHeight(parent) / 2));

            // Set last, after every SetBinding call, and inherited by all children added above.
            BindingContext = ViewModel;
        }

        /// <summary>
        /// The method is async void so that it can await inside the void override. The view model's
        /// OnAppearing is awaited each time the page appears.
        /// </summary>
        protected override async void OnAppearing()
        {
            await ViewModel.OnAppearing();
        }
    }
}
