/*
 * Popup page that forwards carousel items and a position to its view model, and notifies it of
 * rotation when its size changes after first layout.
 */
using System.Collections.ObjectModel;
using CyreDor.Models.Api.Listing;
using CyreDor.ViewModels.Map;
using CyreDor.Views.Base;

namespace CyreDor.Views.Map
{
	public partial class PreviewListingPage : BasePopupPage<PreviewListingViewModel>
	{
	    private double _width, _height;

        public PreviewListingPage()
        {
            InitializeComponent();
            BindingContext = ViewModel;
        }

	    public void SetCarouselItems(ObservableCollection<ListingDetailModel> carouselItems)
	    {
	        ViewModel.SetCarouselItems(carouselItems);
	    }

	    protected override void OnSizeAllocated(double width, double height)
	    {
	        base.OnSizeAllocated(width, height);
	        // The first allocation only records the size, so initial layout triggers no rotation
	        // call.
	        if (_width.Equals(0))
	        {
	            _width = width;
	            _height = height;
	        }

	        // E.g. 400x800 then 800x400 passes here and reports the carousel's current position.
	        if (_width.Equals(width) && _height.Equals(height)) return;

	        {
	            _width = width;
	            _height = height;
                ViewModel.OnRotateView(Carousel.Position);
            }
	    }

	    public void SetPosition(int position)
	    {
	        ViewModel.Position = position;
	    }
	}
}
