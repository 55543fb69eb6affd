// Stand-in for the Xamarin.CommunityToolkit.Markup / Xamarin.Forms.Markup package (not served here): fluent binding and grid helpers.
namespace Xamarin.Forms.Markup
{
    public static class MarkupExtensions
    {
        public static TBindable Bind<TBindable>(this TBindable bindable, BindableProperty targetProperty, string path = ".",
            IValueConverter converter = null, object source = null) where TBindable : BindableObject
        {
            bindable.SetBinding(targetProperty, new Binding(path, converter: converter, source: source));
            return bindable;
        }

        public static TBindable Row<TBindable>(this TBindable bindable, int row) where TBindable : BindableObject
        {
            Grid.SetRow(bindable, row);
            return bindable;
        }

        public static TBindable Column<TBindable>(this TBindable bindable, int column) where TBindable : BindableObject
        {
            Grid.SetColumn(bindable, column);
            return bindable;
        }

        public static TBindable RowSpan<TBindable>(this TBindable bindable, int span) where TBindable : BindableObject
        {
            Grid.SetRowSpan(bindable, span);
            return bindable;
        }
    }
}
