using System;
using Eco.Resources;

namespace Eco.Views.Popups
{
    /// <summary>
    /// Logout pop-up.
    /// </summary>
    public class LogoutView : PopupBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Eco.Views.Popups.LogoutView"/> class.
        /// </summary>
        /// <param name="onConfirm">On confirm action.</param>
        public LogoutView(Action onConfirm = null) : base(
                Strings.logoutQuestion,
                null,
                Strings.logout,
                Strings.cancel,
                "\uf011",
                "BadColor",
                onConfirm,
                null)
        { }
    }
}
