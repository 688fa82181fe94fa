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
            ApplyOrientation(this, ref orientation, width, height, SetupPortraitLayout, SetupLandscapeLayout, OrientationChanged);
        }

        /// <summary>
        /// Shared by pages and popups: a size wider than high is landscape, otherwise portrait; on a
        /// change the matching layout is set up and the change is told.
        /// </summary>
        internal static void ApplyOrientation(object sender, ref PageOrientation? orientation, double width, double height,
            Action setupPortraitLayout, Action setupLandscapeLayout, EventHandler<PageOrientationEventArgs> orientationChanged)
        {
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
                setupLandscapeLayout();
            }
            else
            {
                setupPortraitLayout();
            }

            orientationChanged?.Invoke(sender, new PageOrientationEventArgs(newOrientation));
        }

        protected virtual void SetupPortraitLayout()
        {
        }

        protected virtual void SetupLandscapeLayout()
        {
        }
    }
}
