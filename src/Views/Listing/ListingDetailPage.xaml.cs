/*
 * Shows one listing's details. On first appearance the view model loads the listing, and three
 * partial views (description, costs and map) are stacked in one container, with only one shown at
 * a time. Tapping a segmented-control section resets every segment to its unselected style, marks
 * the tapped one as selected, and calls ShowPartial with the section's ClassId as the index into
 * the container. _currentSelectedStackLayoutId is shared by the tap handler and ShowPartial, so
 * the ClassIds must run 0 to 2 in the order the partials are added. Each switch also sets the view
 * model's ad unit, and size changes are passed to the view model as rotations.
 */
using System;
using System.Linq;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.ViewModels.Listing;
using CyreDor.Views.Base;
using CyreDor.Views.Listing.Partials;

namespace CyreDor.Views.Listing
{
	public partial class ListingDetailPage : PageBase<ListingDetailViewModel>
	{
		private double _width;
		private double _height;
		/// <summary>
		/// Index of the visible partial; it starts at 0, matching the description partial that
		/// stays visible after first appearance.
		/// </summary>
		private int _currentSelectedStackLayoutId;

		public ListingDetailPage(string listingId)
		{
			InitializeComponent();
			BindingContext = ViewModel;
			ViewModel.ListingId = listingId;
		}

		protected override async void OnAppearing() {
			base.OnAppearing();
			
			// The partials are built only once, so later appearances skip both reloading and
			// rebuilding.
			if (PartialContainer.Children.Any())
				return;
			
			await ViewModel.OnAppearing(ViewModel.ListingId);

			var description = new Description
			{
				BindingContext = ViewModel
			};
			var costs = new Costs
			{
				BindingContext = ViewModel
			};
			var map = new Partials.Map
			{
				BindingContext = ViewModel
			};

			// This order fixes the indices ShowPartial uses: 0 is description, 1 is costs and 2 is
			// map.
			PartialContainer.Children.Add(description);
			PartialContainer.Children.Add(costs);
			PartialContainer.Children.Add(map);
			
			ViewModel.AdUnit = "/AD_NETWORK_CODE/APP_QC_Listing_Description_Smart";
			
			costs.IsVisible = false;
			map.IsVisible = false;
		}

		protected override async void OnSizeAllocated(double width, double height) {
			base.OnSizeAllocated(width, height);

			// The first allocation only records the size, so it is never treated as a rotation.
			if (_width.Equals(0)){
				_width = width;
				_height = height;
			}

			//Check if the device is Rotated
			if (!_width.Equals(width) || !_height.Equals(height)) {
				_width = width;
				_height = height;
				await ViewModel.OnRotateView();
			}
		}

		void ShowPartial(int position) {
			
			// The old partial is hidden before the new one is shown, so exactly one stays visible;
			// moving from 0 to 1 hides description and shows costs.
			var currentSelected = PartialContainer.Children.ElementAt(_currentSelectedStackLayoutId);
			currentSelected.IsVisible = false;
			
			var newSelected = PartialContainer.Children.ElementAt(position);
			newSelected.IsVisible = true;

			if(position == 2)
				ViewModel.TrackScreen(ScreenName.ZaldeFen_Listing_View);
			
			switch (position)
			{
				case 0:
					ViewModel.AdUnit = "/AD_NETWORK_CODE/APP_QC_Listing_Description_Smart";
					break;
				case 1:
					ViewModel.AdUnit = "/AD_NETWORK_CODE/APP_QC_Listing_Cost_Smart";
					break;
				case 2:
					ViewModel.AdUnit = "/AD_NETWORK_CODE/APP_QC_Listing_Map_Smart";
					break;
			}
		}

		void SegmentedControlSectionTapped(object sender, EventArgs e)
		{
			var sectionTapped = sender as Xamarin.Forms.StackLayout;
			var id = Convert.ToInt32(sectionTapped.ClassId);

			// Tapping the section that is already selected does nothing.
			if (_currentSelectedStackLayoutId != id)
			{
				foreach (Xamarin.Forms.Grid segment in SegmentedControlContainer.Children)
				{
					var box = segment.Children[0];
					
					box.Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["boxViewButton"];
					
					var buttonGrid = segment.Children[1] as Xamarin.Forms.Grid;
					foreach (var buttonGridChild in buttonGrid.Children)
					{
						if (!(buttonGridChild is Xamarin.Forms.StackLayout button))
						{
							return;
						}

						button.Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["partialContainerButton"];
                        button.Children[0].Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["partialLabelButton"];
                        button.Children[1].Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["partialFrameButton"];
					}
				}

				// The tapped section sits in a grid inside its segment grid, and that segment's
				// first child is its box view.
				var parent = sectionTapped?.Parent.Parent as Xamarin.Forms.Grid;
				var boxView = parent.Children[0] as Xamarin.Forms.BoxView;

				boxView.Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["selectedBoxViewButton"];
				
				sectionTapped.Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["selectedPartialContainerButton"];
					
				sectionTapped.Children[0].Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["selectedPartialLabelButton"];
                sectionTapped.Children[1].Style = (Xamarin.Forms.Style)Xamarin.Forms.Application.Current.Resources["selectedPartialFrameButton"];
				
				ShowPartial(id);
				// This is updated only after ShowPartial, which still needs the previous index to
				// hide the old partial.
				_currentSelectedStackLayoutId = id;
			}
		}

		private void Carousel_OnPositionChanged(object sender, Xamarin.Forms.PositionChangedEventArgs e)
		{
			ViewModel.CarouselPositionChangedCommand.Execute(e);
		}
	}
}
