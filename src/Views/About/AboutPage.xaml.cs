/*
 * Wires the About page to its view model, which becomes the binding context and is told each time
 * the page appears.
 */
using CyreDor.ViewModels.About;
using CyreDor.Views.Base;

namespace CyreDor.Views.About
{
    public partial class AboutPage : PageBase<AboutViewModel>
    {
        public AboutPage()
        {
            InitializeComponent();
            BindingContext = ViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.OnAppearing();
        }
    }
}
