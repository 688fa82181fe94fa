using System;
using DorvoRix.Views.Base;
using Rg.Plugins.Popup.Pages;

namespace DorvoRix.Views.PopUps
{
    /// <summary>
    /// The popup twin of PreferredOrientationContentPage: it lays itself out again when the screen
    /// turns (wider than high is landscape, otherwise portrait) through SetupPortraitLayout and
    /// SetupLandscapeLayout.
    /// </summary>
    public class PreferedOrientationPopup : PopupPage
    {
        private PageOrientation? orientation;

        public event EventHandler<PageOrientationEventArgs> OrientationChanged;

        public PageOrientation? Orientation => orientation;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            PreferredOrientationContentPage.ApplyOrientation(this, ref orientation, width, height, SetupPortraitLayout, SetupLandscapeLayout, OrientationChanged);
        }

        protected virtual void SetupPortraitLayout()
        {
        }

        protected virtual void SetupLandscapeLayout()
        {
        }
    }
}
