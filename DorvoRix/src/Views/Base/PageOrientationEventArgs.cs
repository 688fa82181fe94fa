/*
 * Carries the page orientation that an event reports, set once when the arguments are created.
 */
using System;
using Xamarin.Forms;

namespace DorvoRix.Views.Base
{
    public class PageOrientationEventArgs : EventArgs
    {
        public PageOrientationEventArgs(PageOrientation orientation)
        {
            Orientation = orientation;
        }

        public PageOrientation Orientation { get; }

    }
}
