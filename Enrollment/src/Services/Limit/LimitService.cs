/*
 * Maps a link failure reason to a popup shown through the injected navigation service, and waits
 * for that popup call to finish before returning. Warning popups are sent to the main thread,
 * while the soft-limit confirm dialog is opened from the calling thread.
 */
using Enrollment.Resources;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.ViewModels.PopUps;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Enrollment.Services.Limit
{
    /// <summary>
    /// Turns a link failure reason into a dialog.
    /// </summary>
    public class LimitService : ILimitService
    {
        /// <summary>
        /// Every dialog path uses this one service. It is set once in the constructor.
        /// </summary>
        private readonly INavigationService navigationService;
        
        public LimitService(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        /// <summary>
        /// Always returns false. For a soft restriction, the confirm dialog's accept action is
        /// overrideSoftLimitAction and its other action closes the popups. Unknown reasons show a
        /// generic error.
        /// </summary>
        public async Task<bool> HandleResponseReason(LinkFailureReason reason, Action overrideSoftLimitAction)
        {
            switch (reason)
            {
                case LinkFailureReason.SOFT_LIMIT_REACHED:
                    await this.navigationService.ShowPopupAsync<DialogViewModel>(new ConfirmDialogConfigModel(overrideSoftLimitAction, Strings.limitErrorSoft,
                    async () => {
                        // Runs when the user does not accept the override, so the soft-limit
                        // action does not run.
                        await this.navigationService.ClosePopupsAsync();
                    },Strings.limitErrorTitle));
                    break;

                // Hard-limit and not-allowed both use the limit title and differ only in message.
                // Neither offers an override action.
                case LinkFailureReason.HARD_LIMIT_REACHED:
                    await ShowWarningPopup(Strings.limitErrorTitle, Strings.limitErrorHard);
                    break;
                case LinkFailureReason.NOT_ALLOWED:
                    await ShowWarningPopup(Strings.limitErrorTitle, Strings.limitNotAllowed);
                    break;
                // Any other enum value gets the generic error title and message.
                default:
                    await ShowWarningPopup(Strings.alertError, Strings.errorMessage);
                    break;
            }

            return false;
        }

        private async Task ShowWarningPopup(string title, string message)
        {
            // Waits for the popup task inside the main-thread call, so the caller resumes only
            // after the popup call completes.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await this.navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(message, null, title));
            });
        }
    }
}
