using Xamarin.Forms;

namespace DorvoRix.Styles.Elements
{
    /// <summary>
    /// An image (the SVG icons) drawn in one colour, TintColor.
    /// </summary>
    public class TintedSvgImage : Image
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(TintedSvgImage), Color.Default);

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }
    }
}
