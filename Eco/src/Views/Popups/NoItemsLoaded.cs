/*
 * Configures a PopupBaseView with the no-items-loaded texts and a try-again label.
 */
using System;
using Eco.Resources;

namespace Eco.Views.Popups
{
    public class NoItemsLoaded : PopupBaseView
    {
        /// <summary>
        /// The caller's onConfirm, possibly null, is forwarded as-is.
        /// </summary>
        public NoItemsLoaded(Action onConfirm = null) : base(
                Strings.noItemsLoaded,
                Strings.noItemsSubText,
                Strings.tryAgain,
                null,
                "\uf110", "BadColor",
                onConfirm,
                null)
        {
        }
    }
}
