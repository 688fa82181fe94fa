/*
 * Sets up a PopupBaseView that reports a missing related person and offers a try-again label.
 */
using System;
using Eco.Resources;

namespace Eco.Views.Popups
{
    public class NoRelatedPerson : PopupBaseView
    {
        /// <summary>
        /// Forwards onConfirm unchanged, null when omitted.
        /// </summary>
        public NoRelatedPerson(Action onConfirm = null) : base(
                Strings.noRelatedPerson,
                Strings.noRelatedPersonSubText,
                Strings.tryAgain,
                null,
                "\uf506", "BadColor",
                onConfirm,
                null)
        {
        }
    }
}
