/*
 * Show and Hide share the noInternetDialog field. A popup is created only while that field is
 * null, and hiding clears it before removing the popup, so the next loss of connection can open a
 * fresh popup. HasInternet is a one-off check, while SetListener and RemoveListener turn on and
 * off the automatic show and hide on connectivity changes.
 */
using System.Linq;
using System.Threading.Tasks;
using DorvoRix.Resources;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorvoRix.Services.Internet
{
    /// <summary>
    /// Tells whether the device reaches the internet (Xamarin.Essentials Connectivity) and shows a
    /// "no connection" popup while it does not. With the listener set, the popup opens when the
    /// connection drops and closes when it comes back.
    /// </summary>
    public class NoInternetService : INoInternetService
    {
        private PopupPage noInternetDialog;
        private bool listening;
        private bool showOnChange;

        public async Task ShowNoInternetDialog()
        {
            // One dialog at a time, however often the connection is found missing.
            if (noInternetDialog != null)
            {
                return;
            }

            // The field is set before the push is awaited, so a second call made while the push is
            // pending returns early instead of stacking another popup.
            noInternetDialog = CreateNoInternetDialog();
            await PopupNavigation.Instance.PushAsync(noInternetDialog);
        }

        public async Task HideNoInternetDialog()
        {
            PopupPage dialog = noInternetDialog;
            // Clearing the field first lets a later Show build a new popup, and the stack check
            // skips removal when the popup is no longer there.
            noInternetDialog = null;

            if (dialog != null && PopupNavigation.Instance.PopupStack.Contains(dialog))
            {
                await PopupNavigation.Instance.RemovePageAsync(dialog);
            }
        }

        public async Task<bool> HasInternet(bool show = true)
        {
            // Only full internet access counts here; any other NetworkAccess value, such as Local
            // or ConstrainedInternet, is treated as no connection.
            bool hasInternet = Connectivity.NetworkAccess == NetworkAccess.Internet;

            if (!hasInternet && show)
            {
                await ShowNoInternetDialog();
            }

            return hasInternet;
        }

        /// <summary>
        /// show: also check now and show the dialog right away when there is no connection.
        /// </summary>
        public void SetListener(bool show = true)
        {
            // The flag keeps the handler from being subscribed twice, which would run every change
            // twice.
            if (!listening)
            {
                Connectivity.ConnectivityChanged += OnConnectivityChanged;
                listening = true;
            }

            showOnChange = true;

            if (show)
            {
                // The check is queued on the main thread because it may push a popup.
                Device.BeginInvokeOnMainThread(async () => await HasInternet(true));
            }
        }

        public void RemoveListener()
        {
            if (listening)
            {
                Connectivity.ConnectivityChanged -= OnConnectivityChanged;
                listening = false;
            }

            showOnChange = false;
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (!showOnChange)
            {
                return;
            }

            // The popup is shown or hidden on the main thread, since this handler is not tied to
            // it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (e.NetworkAccess == NetworkAccess.Internet)
                {
                    await HideNoInternetDialog();
                }
                else
                {
                    await ShowNoInternetDialog();
                }
            });
        }

        private PopupPage CreateNoInternetDialog()
        {
            var dialog = new PopupPage();
            var okButton = new Button { Text = AppLang.SC_OK };
            // OK closes the popup through Hide, so the field is cleared and the next lost
            // connection shows it again.
            okButton.Clicked += async (sender, args) => await HideNoInternetDialog();

            dialog.Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(20),
                Children =
                {
                    new Label { Text = AppLang.SC_NoConnection, FontAttributes = FontAttributes.Bold },
                    new Label { Text = AppLang.SC_NoConnectionSubText },
                    okButton
                }
            };

            return dialog;
        }
    }
}
