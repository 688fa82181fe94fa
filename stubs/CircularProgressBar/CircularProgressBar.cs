// Stand-in for the Xamarin.Forms.CircularProgressBar package (assembly CircularProgressBar), which no feed here
// serves. Nothing is drawn here; the view holds what the ring would show.

namespace Xamarin.Forms.Controls
{
    /// <summary>
    /// A ring of Stroke width in Color, filled clockwise to Progress percent (0 to 100).
    /// </summary>
    public class CircularProgressBar : ContentView
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(CircularProgressBar), 0d,
            coerceValue: (bindable, value) => System.Math.Clamp((double)value, 0d, 100d));

        public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(int), typeof(CircularProgressBar), 10);

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CircularProgressBar), Color.Red);

        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        public int Stroke
        {
            get { return (int)GetValue(StrokeProperty); }
            set { SetValue(StrokeProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
    }
}
