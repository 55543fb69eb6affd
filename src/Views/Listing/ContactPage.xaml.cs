/*
 * Popup page that stores a listing detail model and hands it to its view model each time the page
 * appears, so SetModel must run before display.
 */
using CyreDor.Models.Api.Listing;
using CyreDor.ViewModels.Listing;

namespace CyreDor.Views.Listing
{
    public partial class ContactPage : Base.BasePopupPage<ContactViewModel>
    {
        ListingDetailModel _model;

        public ContactPage()
        {
            InitializeComponent();

            BindingContext = ViewModel;
        }

        public ContactPage SetModel(ListingDetailModel model)
        {
            _model = model;
            // Returns the page itself so construction and SetModel can be chained in one
            // expression.
            return this;
        }

        protected override async void OnAppearing()
        {
            await ViewModel.OnAppearing(_model);
        }
    }
}
