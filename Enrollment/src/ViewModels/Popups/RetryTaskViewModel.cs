/*
 * Backs a popup that offers to run a failed call again. The caller supplies a RetryTaskDataModel
 * with the call to repeat and the messages for each outcome. Each retry awaits that call and then
 * shows either a success dialog, whose callback closes the popups, or a warning dialog. After a
 * failure this popup stays open for another try.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Resources;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Forms;

namespace Enrollment.ViewModels.Popups
{
    public class RetryTaskViewModel : BaseViewModel
    {
        private readonly INavigationService navigationService;
        private RetryTaskDataModel retryTaskData;

        public RetryTaskDataModel RetryTaskData 
        {
            get => retryTaskData;
            set => SetProperty(ref retryTaskData, value);
        }

        public string WarningIcon => "exclamation.svg";

        public ICommand RetryCommand => new Command(async () => await Retry());

        public ICommand CancelCommand => new Command(async () => await Cancel());

        public RetryTaskViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        private async Task Retry() 
        {
            // TaskToRetry must be set. Each retry starts the call again.
            var result = await RetryTaskData.TaskToRetry();

            if (result.Success)
            {
                // The success dialog's title is always the unlink success text, whatever the call
                // was; its message comes from RetrySuccessMessage.
                await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Strings.unlinkSuccesful, async () => 
                {
                    await navigationService.ClosePopupsAsync();
                }, RetryTaskData.RetrySuccessMessage, false, 2000));
            }
            else
            {
                await this.navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(RetryTaskData.RetryFailedMessage, null, Strings.alertWarning, false, 2000));
            }
        }

        private async Task Cancel() 
        {
            await navigationService.ClosePopupsAsync();
        }

        public void OnBackButtonPressed()
        {
            // Back button is disabled
        }
    }

    /// <summary>
    /// Carries what the retry popup needs: the call to repeat, whose BralaVoResponse.Success
    /// decides the outcome, plus the text for the popup and for each of its two results.
    /// </summary>
    public class RetryTaskDataModel
    {
        public string Message { get; set; }

        public Func<Task<BralaVoResponse>> TaskToRetry { get; set; }

        public string RetryFailedMessage { get; set; }

        public string RetrySuccessMessage { get; set; }
    }
}
