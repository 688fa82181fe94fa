/*
 * Builds a connection-error pop-up from fixed resource strings and a try-again label, handing
 * everything to PopupBaseView.
 */
using System;
using Eco.Resources;

namespace Eco.Views.Popups
{
    public class NoInternetView : PopupBaseView
    {
        /// <summary>
        /// The caller's onConfirm is forwarded unchanged and defaults to null.
        /// </summary>
        public NoInternetView(Action onConfirm = null) : base(
                       Strings.noConnection,
                       Strings.noConnectionSubText,
                       Strings.tryAgain,
                       null,
                       "\uf1eb", "BadColor",
                       onConfirm,
                       null)
        {
        }
    }
}
