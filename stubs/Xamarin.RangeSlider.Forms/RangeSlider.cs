// Stand-in for the Xamarin.RangeSlider.Forms package (not served here): a slider with a lower and an upper thumb.
using System;
using Xamarin.Forms;

namespace Xamarin.RangeSlider.Forms
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty LowerValueProperty = BindableProperty.Create(
            nameof(LowerValue), typeof(float), typeof(RangeSlider), 0f, BindingMode.TwoWay);
        public static readonly BindableProperty UpperValueProperty = BindableProperty.Create(
            nameof(UpperValue), typeof(float), typeof(RangeSlider), 0f, BindingMode.TwoWay);

        public float LowerValue { get => (float)GetValue(LowerValueProperty); set => SetValue(LowerValueProperty, value); }
        public float UpperValue { get => (float)GetValue(UpperValueProperty); set => SetValue(UpperValueProperty, value); }
        public float MinimumValue { get; set; }
        public float MaximumValue { get; set; }
        public float StepValue { get; set; }
        public bool StepValueContinuously { get; set; }
        public double BarHeight { get; set; }
        public Color ActiveColor { get; set; }

        public event EventHandler LowerValueChanged;
        public event EventHandler UpperValueChanged;
        public event EventHandler DragCompleted;

        // What dragging a thumb to a value does: the value snaps to a step and stays between the bounds.
        public void MoveThumb(bool upper, float value)
        {
            if (StepValue > 0)
                value = MinimumValue + (float)Math.Round((value - MinimumValue) / StepValue) * StepValue;
            if (upper)
            {
                value = Math.Min(MaximumValue, Math.Max(LowerValue, value));
                if (value == UpperValue)
                    return;
                UpperValue = value;
                UpperValueChanged?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                value = Math.Max(MinimumValue, Math.Min(UpperValue, value));
                if (value == LowerValue)
                    return;
                LowerValue = value;
                LowerValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        // What lifting the finger off a thumb does.
        public void CompleteDrag() => DragCompleted?.Invoke(this, EventArgs.Empty);
    }
}
