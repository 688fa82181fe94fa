using Xamarin.Forms;

namespace DorvoRix.CustomComponents
{
    /// <summary>
    /// An SvgButton without frame padding or border: just the icon. Made in code with the key of
    /// the theme colour to tint the icon with (e.g. "ErrorTextColor").
    /// </summary>
    public class BorderlessSvgButton : SvgButton
    {
        public BorderlessSvgButton()
        {
            FramePadding = new Thickness(0);
            ButtonFrame.BorderColor = Color.Transparent;
        }

        public BorderlessSvgButton(string iconColorResourceKey) : this()
        {
            if (!string.IsNullOrEmpty(iconColorResourceKey))
            {
                SetDynamicResource(IconColorProperty, iconColorResourceKey);
            }
        }
    }
}
