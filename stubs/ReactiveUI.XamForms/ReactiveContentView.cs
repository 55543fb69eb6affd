// Stand-in for the ReactiveUI.XamForms package (not served here): a ContentView that is a ReactiveUI view.
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    public class ReactiveContentView<TViewModel> : ContentView, IViewFor<TViewModel> where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty = BindableProperty.Create(
            nameof(ViewModel), typeof(TViewModel), typeof(ReactiveContentView<TViewModel>),
            propertyChanged: (b, o, n) => ((ReactiveContentView<TViewModel>)b).BindingContext = n);

        public TViewModel ViewModel
        {
            get => (TViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A binding context that is not a TViewModel leaves ViewModel unchanged; ReactiveUI
            // instead sets it to null.
            if (BindingContext is TViewModel viewModel)
                ViewModel = viewModel;
        }
    }
}
