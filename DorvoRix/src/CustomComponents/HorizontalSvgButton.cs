using Xamarin.Forms;

namespace DorvoRix.CustomComponents
{
    /// <summary>
    /// An SvgButton with its text beside the icon instead of under it (e.g. the breadcrumb back
    /// button).
    /// </summary>
    public class HorizontalSvgButton : SvgButton
    {
        public HorizontalSvgButton()
        {
            FrameOrientation = StackOrientation.Horizontal;
            FramePadding = new Thickness(5);
            ButtonLayout.HorizontalOptions = LayoutOptions.Start;
        }
    }
}
