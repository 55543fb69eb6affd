/*
 * Code-behind for a compiled-XAML page whose generic base receives LegendViewModel as its view
 * model type.
 */
using CyreDor.ViewModels.Map;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyreDor.Views.Base;

namespace CyreDor.Views.Map {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LegendPage : BasePopupPage<LegendViewModel> {
        public LegendPage() {
            // Builds the XAML-defined content; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
