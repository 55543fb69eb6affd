/*
 * A Xamarin.Forms content view typed to CheckBoxListViewModel through its base class, with its
 * layout loaded from compiled XAML.
 */
using CyreDor.Core;
using CyreDor.ViewModels.Filter;
using CyreDor.Views.Base;
using System.Collections.ObjectModel;
using Xamarin.Forms.Xaml;

namespace CyreDor.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckboxList : BaseContentView<CheckBoxListViewModel>
    {
        /// <summary>
        /// Starts null, and reassigning it raises no change notification.
        /// </summary>
        public ObservableCollection<SelectListItem> Items { get; set; }

        public CheckboxList()
        {
            InitializeComponent();
        }
    }
}
