using System;
using Time.Resources;

namespace Time.Views.Popups
{
    /// <summary>
    /// Asks whether the app should use the dark theme; yes and no each run their own action.
    /// </summary>
    public class DarkModeView : PopupBaseView
    {
        public DarkModeView(Action onYes, Action onNo) : base(Strings.darkTheme, null, Strings.yes, Strings.no, "\uF186", "InfoColor", onYes, onNo)
        {
        }
    }
}
