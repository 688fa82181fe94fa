/*
 * Lists battery types for a tag and saves the user's choice. Each time the page appears,
 * BatteryList is rebuilt with a "none" entry first, then the service's types sorted by name, and
 * the instructions link is stored. The caller passes a TagInfoResponse when navigating here.
 * Selecting an entry posts a BatteryLinkRequest that identifies the tag by unit id or tag id. On
 * success, the dialog's callback sends the chosen name on "AssetBattery" and goes back; each
 * failure shows a warning dialog.
 */
using Enrollment.Resources;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.ViewModels.PopUps;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment.ViewModels.DetailsAsset
{
    public class SetAssetBatteryViewModel : MvvmHelpers.BaseViewModel, IPageAppearing
    {
        private readonly INavigationService navigationService;
        private readonly IBralaVoService bralaVoService;

        public ObservableCollection<BatteryMo> BatteryList { get; set; }

        private TagInfoResponse tagInfoResponse;
        public TagInfoResponse TagInfoResponse
        {
            get => tagInfoResponse;
            set
            {
                // A null or equal value is ignored, so null never clears the current response.
                if (value == null || value.Equals(tagInfoResponse))
                {
                    return;
                }

                SetProperty(ref tagInfoResponse, value);
            }
        }

        private string instructionLink;
        public string InstructionLink
        {
            get => instructionLink;
            set
            {
                SetProperty(ref instructionLink, value);
            }
        }

        public ICommand SelectItemCommand => new Command<BatteryMo>(async (BatteryMo selectedBattery) => await SetBattery(selectedBattery));

        public ICommand CancelCommand => new Command(async () => await navigationService.GoBack());

        /// <summary>
        /// Nothing happens for an empty link; a value that is not a valid absolute URI makes the
        /// Uri constructor throw.
        /// </summary>
        public ICommand InstructionsCommand => new Command(async () => { if (!string.IsNullOrEmpty(instructionLink)) await Launcher.OpenAsync(new Uri(instructionLink)); });

        public SetAssetBatteryViewModel(
            INavigationService navigationService,
            IBralaVoService bralaVoService
        )
        {
            this.navigationService = navigationService;
            this.bralaVoService = bralaVoService;
            BatteryList = new ObservableCollection<BatteryMo>();
        }

        #region ciclo de vida de visualizacao da viewmodel
        public async void OnAppearing()
        {
            // Clearing first keeps entries from being repeated when the page appears again.
            BatteryList.Clear();
            // atribui valor 'Nenhuma' como o primeiro da lista sempre
            BatteryList.Add(new BatteryMo { Name = Strings.none });
            var (draverenResponse, batteryInfo) = await bralaVoService.GetBatteryTypes();
            if (draverenResponse.Success)
            {
                if (batteryInfo != null && batteryInfo.Batteries != null)
                {
                    var list = new List<BatteryMo>();

                    InstructionLink = batteryInfo.InstructionsUrl;
                    foreach (BatteryMo batteryMo in batteryInfo.Batteries)
                    {
                        list.Add(batteryMo);
                    }
                    // Only the service entries are sorted, in a copy, so the "none" entry added
                    // above stays first.
                    list.Sort((x, y) => x.Name.CompareTo(y.Name));
                    
                    foreach (BatteryMo batteryMo in list)
                    {
                        BatteryList.Add(batteryMo);
                    }
                }
            }
            else
            {
                // On failure the list keeps only the "none" entry and InstructionLink keeps its
                // earlier value.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await this.navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true, 2000));
                });
            }
        }
        #endregion

        public async void OnDisappearing()
        {
        }

        private async Task SetBattery(BatteryMo selectedBattery)
        {
            if (tagInfoResponse != null)
            {
                var batteryRequest = new BatteryLinkRequest();
                // The unit id takes priority over the tag id; with neither, a warning is shown and
                // no request is sent.
                if (tagInfoResponse.Unit != null)
                {
                    batteryRequest.UnitId = tagInfoResponse.Unit.Id;
                }
                else if (tagInfoResponse.TagId != null)
                {
                    batteryRequest.DeviceId = tagInfoResponse.TagId;
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await this.navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true, 2000));
                    });
                    return;
                }

                // Choosing "none" leaves BatteryName unset, so the request and the later message
                // carry no name.
                if (!Strings.none.Equals(selectedBattery.Name))
                {
                    batteryRequest.BatteryName = selectedBattery.Name;
                }

                var draverenResponse = await bralaVoService.PostBatteryLink(batteryRequest);
                if (draverenResponse.Success)
                {
                    // The message is sent only from the success dialog's callback, so the details
                    // page is updated when that callback runs, just before going back.
                    await this.navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Strings.alertSucces, async () => { 
                        MessagingCenter.Send(this, "AssetBattery", batteryRequest.BatteryName);
                        await navigationService.GoBack();
                    }, "", false, 2000));
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await this.navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true, 2000));
                    });
                }
            }
            else
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await this.navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true, 2000));
                });
            }
        }
    }
}
