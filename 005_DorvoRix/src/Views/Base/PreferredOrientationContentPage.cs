using System;
using Xamarin.Forms;

namespace DorvoRix.Views.Base
{
    /// <summary>
    /// A page that lays itself out again when the screen turns: wider than high is landscape,
    /// otherwise portrait. Pages override SetupPortraitLayout/SetupLandscapeLayout.
    /// </summary>
    public class PreferredOrientationContentPage : ContentPage
    {
        private PageOrientation? orientation;

        public event EventHandler<PageOrientationEventArgs> OrientationChanged;

        public PageOrientation? Orientation => orientation;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (width <= 0 || height <= 0)
            {
                return;
            }

            var newOrientation = width > height ? PageOrientation.Horizontal : PageOrientation.Vertical;
            if (orientation == newOrientation)
            {
                return;
            }

            orientation = newOrientation;
            if (newOrientation == PageOrientation.Horizontal)
            {
                SetupLandscapeLayout();
            }
            else
            {
                SetupPortraitLayout();
            }

            OrientationChanged?.Invoke(this, new PageOrientationEventArgs(newOrientation));
        }

        protected virtual void SetupPortraitLayout()
        {
        }

        protected virtual void SetupLandscapeLayout()
        {
        }
    }
}
