/*
 * Backs a popup dialog whose caller's config arrives through Config. Setting Config fills in any
 * missing button texts from translations and clears the closed flag. The confirm command, the exit
 * command and an optional auto-close timer started in OnAppearing all end in CloseAsync.
 * CloseAsync sets closed before it awaits anything, so only the first of these paths closes the
 * popups and runs its action. Later taps or timer ticks for the same config do nothing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using MvvmHelpers;
using Xamarin.Forms;

namespace DorvoRix.ViewModels.PopUps
{
    /// <summary>
    /// The view model of DialogView. The navigation parameter (a DialogConfigModel) arrives in
    /// Config; each button closes the dialog first and then runs its config's action once.
    /// </summary>
    public class DialogViewModel : BaseViewModel, IPageAppearing
    {
        private readonly INavigationService navigationService;
        private readonly IResourceService resourceService;
        /// <summary>
        /// Set by the first CloseAsync call and cleared whenever a new Config is assigned, so a
        /// double tap, or a tap plus the timer, cannot close popups twice.
        /// </summary>
        private bool closed;

        public DialogViewModel(INavigationService navigationService, IResourceService resourceService)
        {
            this.navigationService = navigationService;
            this.resourceService = resourceService;
        }

        DialogConfigModel config;
        public DialogConfigModel Config
        {
            get => config;
            set
            {
                if (value != null)
                {
                    // Button texts the caller left out come from the app's strings.
                    value.ConfirmButtonText ??= resourceService?.GetTranslation(value is ConfirmDialogConfigModel ? "confirm" : "ok");
                    value.ExitButtonText ??= resourceService?.GetTranslation(value is ConfirmDialogConfigModel ? "cancel" : "ok");
                }

                // Cleared before the change is raised, so a view model given a new config has
                // working buttons again.
                closed = false;
                SetProperty(ref config, value);
                // These two flags are read through Config, so their change notifications must be
                // raised by hand after it is replaced.
                OnPropertyChanged(nameof(ShowButtons));
                OnPropertyChanged(nameof(ShowConfirmButton));
            }
        }

        public bool ShowButtons => Config?.ShowButtons ?? true;

        public bool ShowConfirmButton => Config?.ShowConfirmButton ?? false;

        /// <summary>
        /// A new Command is built on each read, and the action is read from Config when tapped
        /// rather than when bound.
        /// </summary>
        public ICommand ConfirmCommand => new Command(async () => await CloseAsync(Config?.ConfirmAction));

        public ICommand ExitCommand => new Command(async () => await CloseAsync(Config?.ExitAction));

        public void OnAppearing()
        {
            var shown = Config;
            // CloseDialogAfter is in milliseconds, and zero or less starts no timer; with 3000 the
            // dialog closes with its exit action after three seconds unless a button closed it
            // first.
            if (shown != null && shown.CloseDialogAfter > 0)
            {
                Device.StartTimer(TimeSpan.FromMilliseconds(shown.CloseDialogAfter), () =>
                {
                    // Only the dialog that started the timer is closed by it.
                    if (ReferenceEquals(shown, Config))
                    {
                        _ = CloseAsync(shown.ExitAction);
                    }

                    // Returning false stops the timer, so it fires only once.
                    return false;
                });
            }
        }

        public void OnDisappearing()
        {
        }

        private async Task CloseAsync(Func<Task> action)
        {
            if (closed)
            {
                return;
            }

            closed = true;
            // The popups are closed before the action runs, so an action that opens another dialog
            // does not have it closed by this call.
            await navigationService.ClosePopupsAsync();
            if (action != null)
            {
                await action();
            }
        }
    }
}
