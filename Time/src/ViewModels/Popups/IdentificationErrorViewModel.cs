/*
 * Shows a failed-status popup with fixed title and subtitle texts and a list of identification
 * strings copied from the caller. Its retry command closes the popup and then runs the caller's
 * callback. An IsBusy guard blocks a second tap while the first retry is still running.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Time.Resources;
using Xamarin.Forms;
using Time.Models;

namespace Time.ViewModels.Popups
{
    public class IdentificationErrorViewModel : PopupBaseViewModel
    {
        Action retry;
        public ObservableCollection<string> IdentificaionPersons { get; set; }
        public ICommand RetryCommand => new Command(async () => await OnRetry());

        public IdentificationErrorViewModel(Action onConfirm, List<string> Identifications)
        {
            Title = Strings.failedSetStatus;
            Subtitle = Strings.failedSetStatusSubText;
            IdentificaionPersons = new ObservableCollection<string>();
            foreach (var item in Identifications)
            {
                IdentificaionPersons.Add(item);
            }
            retry = onConfirm;
        }

        /// <summary>
        /// The popup is popped before retry runs, so the callback may open a new popup without this
        /// one still sitting on top.
        /// </summary>
        async Task OnRetry()
        {
            if (IsNotBusy)
            {
                IsBusy = true;

                await PopupNavigation.Instance.PopAsync(true);
                retry?.Invoke();

                IsBusy = false;
            }
        }
    }
}
