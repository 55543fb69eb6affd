// Stand-in for the Plugin.InputKit package (not served here): a check box with a text; a tap toggles it.
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class CheckBox : ContentView
    {
        public enum CheckType { Regular, Material }

        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(CheckBox), propertyChanged: (b, o, n) => ((CheckBox)b)._label.Text = (string)n);
        public static readonly BindableProperty CheckChangedCommandProperty = BindableProperty.Create(
            nameof(CheckChangedCommand), typeof(ICommand), typeof(CheckBox));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            nameof(CommandParameter), typeof(object), typeof(CheckBox));

        private readonly Label _label = new Label();

        public CheckBox()
        {
            // Only the text label is shown; InputKit also draws a check box beside it.
            Content = _label;
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Toggle) });
        }

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public ICommand CheckChangedCommand { get => (ICommand)GetValue(CheckChangedCommandProperty); set => SetValue(CheckChangedCommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        /// <summary>
        /// LabelPosition, Type and Color are only stored here, while InputKit uses them to place
        /// the label and draw the box.
        /// </summary>
        public LabelPosition LabelPosition { get; set; }
        public CheckType Type { get; set; }
        public Color Color { get; set; }
        public Color TextColor { get => _label.TextColor; set => _label.TextColor = value; }
        public double TextFontSize { get => _label.FontSize; set => _label.FontSize = value; }
        public string FontFamily { get => _label.FontFamily; set => _label.FontFamily = value; }

        private void Toggle()
        {
            IsChecked = !IsChecked;
            CheckChangedCommand?.Execute(CommandParameter);
        }
    }

    public enum LabelPosition { Before, After }
}
