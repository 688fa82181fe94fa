/*
 * Drives a generic popup whose title, subtitle, two button texts, icon, icon color and optional
 * confirm and cancel callbacks are all set once by the constructor. Confirm and cancel each pop
 * the topmost popup and then run their own callback, while close only pops. The IsBusy check
 * ignores further taps while a pop is being awaited, so a burst of taps runs a callback only once.
 */
using MvvmHelpers;
using Rg.Plugins.Popup.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using System.Threading.Tasks;
using Color = System.Drawing.Color;

namespace Eco.ViewModels.Popups
{
    public class PopupBaseViewModel : BaseViewModel
    {
        private Action confirmAction;
        private Action cancelAction;

        private string confirmButtonText;
        public string ConfirmButtonText { get => confirmButtonText; set { SetProperty(ref confirmButtonText, value); } }

        private string cancelButtonText;
        public string CancelButtonText { get => cancelButtonText; set { SetProperty(ref cancelButtonText, value); } }

        private Color iconColor;
        public Color IconColor { get => iconColor; set { SetProperty(ref iconColor, value); } }

        public PopupBaseViewModel(string title = null, string subTitle = null, string confirmButtonText = null, string cancelButtonText = null, string icon = null, Color iconColor = default, Action onConfirm = null, Action onCancel = null)
        {
            Title = title;
            Subtitle = subTitle;
            ConfirmButtonText = confirmButtonText;
            CancelButtonText = cancelButtonText;
            Icon = icon;
            // Writes the field directly, so no property change notification is raised for the
            // color here.
            this.iconColor = iconColor;
            confirmAction = onConfirm;
            cancelAction = onCancel;
        }

        #region Commands

        /// <summary>
        /// The async lambdas run as fire-and-forget actions, because Command takes a plain Action
        /// and does not await them.
        /// </summary>
        public ICommand CancelCommand => new Command(async () => await OnCancel());
        public ICommand ConfirmCommand => new Command(async () => await OnConfirm());
        public ICommand CloseCommand => new Command(async () => await OnClose());

        #endregion

        #region Methods
        
        /// <summary>
        /// Awaiting PopAsync before invoking the callback means the callback runs with the popup
        /// already removed.
        /// </summary>
        private async Task OnConfirm()
        {
            if (IsNotBusy)
            {
                IsBusy = true;

                await PopupNavigation.Instance.PopAsync();

                confirmAction?.Invoke();

                IsBusy = false;
            }
        }

        private async Task OnCancel()
        {
            if (IsNotBusy)
            {
                IsBusy = true;

                await PopupNavigation.Instance.PopAsync();

                cancelAction?.Invoke();

                IsBusy = false;
            }
        }

        private async Task OnClose()
        {
            if (IsNotBusy)
            {
                IsBusy = true;

                await PopupNavigation.Instance.PopAsync();

                IsBusy = false;
            }
        }

        #endregion
    }
}
