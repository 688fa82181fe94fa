/*
 * Provides a generic popup view model with title, subtitle, icon, button captions, and optional
 * callbacks for confirm, second confirm, cancel and delete. Each button command checks IsNotBusy,
 * sets IsBusy, animates the popup off the stack, runs its callback, then clears IsBusy. The order
 * means callbacks always run after the popup is gone. Subclasses call the parameterless form and
 * set texts themselves, which leaves every callback null, so the null-conditional invokes simply
 * skip.
 */
using Rg.Plugins.Popup.Services;
using DorvoRix.Utils;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Time.ViewModels.Popups
{
    public class PopupBaseViewModel : MvvmHelpers.BaseViewModel
    {
        Action confirmAction;
        Action otherConfirmAction;
        Action cancelAction;
        /// <summary>
        /// Receives the DeleteData flag when the popup is confirmed.
        /// </summary>
        Action<bool> deleteAction;
        Style iconColor;
        string confirmButtonText;
        string otherConfirmButtonText;
        string cancelButtonText;
        bool logout;
        /// <summary>
        /// Bound toggle whose value is passed to the delete callback on confirm.
        /// </summary>
        bool deleteData;
        public Style IconColor { get => iconColor; set => SetProperty(ref iconColor, value); }
        public string ConfirmButtonText { get => confirmButtonText; set => SetProperty(ref confirmButtonText, value); }
        public string OtherConfirmButtonText { get => otherConfirmButtonText; set => SetProperty(ref otherConfirmButtonText, value); }
        public string CancelButtonText { get => cancelButtonText; set => SetProperty(ref cancelButtonText, value); }
        public bool Logout { get => logout; set => SetProperty(ref logout, value); }
        public bool DeleteData { get => deleteData; set => SetProperty(ref deleteData, value); }
        public ICommand CancelCommand => new Command(async () => await OnCancel());
        public ICommand ConfirmCommand => new Command(async () => await OnConfirm());
        public ICommand OtherConfirmCommand => new Command(async () => await OnOtherConfirm());
        public ICommand CloseCommand => new Command(async () => await RunIsBusyTaskAsync.Execute(async () => await OnClose()));

        /// <summary>
        /// All parameters are optional. The icon colour is written straight to its field, so no
        /// change notification is raised while constructing.
        /// </summary>
        public PopupBaseViewModel(string title = null, string subTitle = null, string confirmButtonText = null, string cancelButtonText = null, string icon = null, Style iconColor = null, Action onConfirm = null, Action onCancel = null, bool logoutPopup = false, Action<bool> onDelete = null, Action onOtherConfirm = null, string otherConfirmButtonText = null)
        {
            Title = title;
            Subtitle = subTitle;
            ConfirmButtonText = confirmButtonText;
            CancelButtonText = cancelButtonText;
            Icon = icon;
            this.iconColor = iconColor;
            confirmAction = onConfirm;
            cancelAction = onCancel;
            deleteAction = onDelete;
            Logout = logoutPopup;
            otherConfirmAction = onOtherConfirm;
            OtherConfirmButtonText = otherConfirmButtonText;

        }

        /// <summary>
        /// Confirm runs both confirmAction and deleteAction when both are set. The delete callback
        /// gets the current DeleteData value, for example true if the user ticked the delete-data
        /// option.
        /// </summary>
        async Task OnConfirm()
        {
            if (IsNotBusy)
            {
                IsBusy = true;
                await PopupNavigation.Instance.PopAsync(true);
                confirmAction?.Invoke();
                deleteAction?.Invoke(DeleteData);
                IsBusy = false;
            }
        }

        async Task OnOtherConfirm()
        {
            if (IsNotBusy)
            {
                IsBusy = true;
                await PopupNavigation.Instance.PopAsync(true);
                otherConfirmAction?.Invoke();
                IsBusy = false;

            }
        }
        async Task OnCancel()
        {
            if (IsNotBusy)
            {
                IsBusy = true;
                await PopupNavigation.Instance.PopAsync(true);
                cancelAction?.Invoke();
                IsBusy = false;

            }
        }

        /// <summary>
        /// Only closes the popup, with no callback, unlike cancel.
        /// </summary>
        async Task OnClose()
        {
            if (IsNotBusy)
            {
                IsBusy = true;
                await PopupNavigation.Instance.PopAsync(true);
                IsBusy = false;
            }
        }

    }
}
