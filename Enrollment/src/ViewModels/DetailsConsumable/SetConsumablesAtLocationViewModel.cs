/*
 * Lets the user build a new stock count for one consumable at the current location, either by
 * tapping add and subtract on its stock keeping units or by scanning codes, and then posts that
 * count. Assigning Consumable rebuilds the unit list with a one-piece entry first, followed by the
 * consumable's own units, all starting at zero. QR events, NFC events (only while the page is
 * visible) and batch-scan messages from BatchScanningViewModel all feed HandleScan, which matches
 * the code to a unit and calls Add. Save posts NewValue for the location. On success, a dialog
 * callback reloads the consumable, broadcasts it as "StockCorrection" and navigates back.
 */
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Services.Location;
using Enrollment.Utils;
using Enrollment.ViewModels.Shared;
using DorvoRix.Enums;
using DorvoRix.Interfaces;
using DorvoRix.Models;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning;
using DorvoRix.Services.Scanning.ACR;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels;
using DorvoRix.ViewModels.Base;
using DorvoRix.ViewModels.PopUps;
using Plugin.SimpleAudioPlayer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment.ViewModels.DetailsConsumable
{
    public class SetConsumablesAtLocationViewModel : ScanBaseViewModel, IPagePopped
    {
        private readonly IBralaVoService bralaVoService;
        private readonly INavigationService navigationService;
        private readonly ILocationService locationService;
        private readonly Mapper mapper;
        /// <summary>
        /// Both players are created once in the constructor: the good sound plays on a matched
        /// scan, the bad sound on an unmatched one.
        /// </summary>
        private ISimpleAudioPlayer goodAudioPlayer;
        private ISimpleAudioPlayer badAudioPlayer;

        /// <summary>
        /// The handlers are kept in fields so the same delegate instance can be detached later; a
        /// new lambda passed to -= would not match the attached one.
        /// </summary>
        private EventHandler<ScanResult> qrScanResultHandler;
        private EventHandler<ScanResult> nfcScanResultHandler;

        private ConsumableMo consumable;
        public ConsumableMo Consumable
        {
            get => consumable;
            set
            {
                // Null and equal values are ignored, so assigning the same consumable again does
                // not wipe the counts already entered.
                if(value == null || value.Equals(consumable))
                {
                    return;
                }

                SetProperty(ref consumable, value);
                // A null stock figure is shown as 0.
                NrInStockCurrentLocation = value.NrInStockCurrentLocation ?? 0;

                // A consumable with no units still gets the one-piece entry, so it can be counted
                // by single pieces.
                if (value.StockKeepingUnits == null || value.StockKeepingUnits.Count == 0)
                {
                    InitSkus(new List<StockKeepingUnitMo>());
                    return;
                }
                InitSkus(value.StockKeepingUnits);
            }
        }

        private List<ExtendedStockKeepingUnitMo> skUnitMos;
        public List<ExtendedStockKeepingUnitMo> SkuUnitMos
        {
            get => skUnitMos;
            set => SetProperty(ref skUnitMos, value);
        }

        private int nrInStockCurrentLocation;
        public int NrInStockCurrentLocation
        {
            get => nrInStockCurrentLocation;
            set => SetProperty(ref nrInStockCurrentLocation, value);
        }

        /// <summary>
        /// Running total of pieces added in this session. Add and Subtract change it by the same
        /// Amount as the unit's Count, so it stays equal to the sum of Amount-weighted taps.
        /// </summary>
        private int newValue;
        public int NewValue
        {
            get => newValue;
            set => SetProperty(ref newValue, value);
        }

        /// <summary>
        /// Each read of a command property builds a new Command instance.
        /// </summary>
        public ICommand AddCommand => new Command<ExtendedStockKeepingUnitMo>(Add);
        public ICommand SubtractCommand => new Command<ExtendedStockKeepingUnitMo>(Subtract);
        public ICommand SaveCommand => new Command(async () => await Save());
        public ICommand ScanCommand => new Command(async () => await Scan());

        public SetConsumablesAtLocationViewModel(IBralaVoService bralaVoService,
            INavigationService navigationService,
            IBarcodeScanService barcodeScanService,
            ILocationService locationService,
            Mapper mapper,
            IDevicePermissionService devicePermissionService,
            IResourceService resourceService,
            IExternalReaderService externalReaderService)
            : base(navigationService, barcodeScanService, devicePermissionService, resourceService, externalReaderService)
        {
            this.bralaVoService = bralaVoService;
            this.navigationService = navigationService;
            this.locationService = locationService;
            this.mapper = mapper;

            goodAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.GoodScan);
            badAudioPlayer = SoundHelper.GetAudioPlayer(SoundType.BadScan);

            // Both handlers route to HandleScan. The QR handler is attached here for the view
            // model's lifetime, while the NFC handler is attached only between OnAppearing and
            // OnDisappearing.
            qrScanResultHandler = async (s, e) => await HandleScan(e);
            nfcScanResultHandler = async (s, e) => await HandleScan(e);

            QRScanEventHandler += qrScanResultHandler;
        }

        /// <summary>
        /// The first entry is a one-piece unit with Amount 1 and no Code. HandleScan falls back to
        /// it when the consumable's own code is scanned rather than a unit code.
        /// </summary>
        private void InitSkus(List<StockKeepingUnitMo> valueStockKeepingUnits)
        {
            SkuUnitMos = new List<ExtendedStockKeepingUnitMo>
            {
                new ExtendedStockKeepingUnitMo
                {
                    Description = Strings.onePiece,
                    Amount = 1,
                    Count = 0
                }
            };
            valueStockKeepingUnits.ForEach(valueSku =>
            {
                SkuUnitMos.Add(new ExtendedStockKeepingUnitMo
                {
                    Id = valueSku.Id,
                    Description = valueSku.Description,
                    Amount = valueSku.Amount,
                    Count = 0,
                    Consumable = valueSku.Consumable,
                    Code = valueSku.Code,
                    ConsumableName = valueSku.ConsumableName,
                    Cost = valueSku.Cost,
                    EntityType = valueSku.EntityType,
                    EntityTypeDescription = valueSku.EntityTypeDescription
                });
            });
        }

        /// <summary>
        /// Count and NewValue both grow by the unit's Amount. For example, tapping a unit with
        /// Amount 12 twice gives Count 24 and adds 24 to NewValue.
        /// </summary>
        private void Add(ExtendedStockKeepingUnitMo sku)
        {
            sku.Count = sku.Count + sku.Amount;
            NewValue = NewValue + sku.Amount;
            OnPropertyChanged(nameof(ExtendedStockKeepingUnitMo.Count));
        }
        private void Subtract(ExtendedStockKeepingUnitMo sku)
        {
            // Count moves only in steps of Amount, so this guard keeps it from going below zero.
            // For example, with Amount 12, Count goes from 12 to 0, and the next tap does nothing.
            if (sku.Count <= 0)
                return;
            sku.Count = sku.Count - sku.Amount;
            NewValue = NewValue - sku.Amount;
            OnPropertyChanged(nameof(ExtendedStockKeepingUnitMo.Count));
        }

        private async Task Scan()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                // Stale subscriptions are removed first, so starting a scan again does not
                // register duplicate handlers that would count each code twice.
                MessagingCenter.Unsubscribe<BatchScanningViewModel, ScanResult>(this, "batchScanResponse");
                MessagingCenter.Unsubscribe<BatchScanningViewModel, bool>(this, "batchScanEndResponse");
                // When batch scanning ends, both subscriptions are dropped before navigating back
                // to this page.
                MessagingCenter.Subscribe<BatchScanningViewModel, bool>(this, "batchScanEndResponse", async (sender, response) =>
                {
                    MessagingCenter.Unsubscribe<BatchScanningViewModel, ScanResult>(this, "batchScanResponse");
                    MessagingCenter.Unsubscribe<BatchScanningViewModel, bool>(this, "batchScanEndResponse");

                    await navigationService.GoBack();
                });
                MessagingCenter.Subscribe<BatchScanningViewModel, ScanResult>(this, "batchScanResponse", async (sender, response) => await HandleScan(response));
                // Subscriptions are set up before navigating, so results from the batch scanner
                // reach HandleScan from its first scan.
                await navigationService.NavigateToAsync<BatchScanningViewModel>(true);
            });
        }

        public async Task HandleScan(ScanResult scanResult)
        {
            if (scanResult == null)
            {
                return;
            }

            var found = false;

            // First pass: the first unit whose Code equals the scanned value wins and gets one
            // more of its Amount. Units with a null Code, including the one-piece entry, are
            // skipped.
            foreach (var skuItem in SkuUnitMos)
            {
                if (skuItem.Code != null)
                {
                    if (skuItem.Code.Equals(scanResult.Value))
                    {
                        found = true;
                        goodAudioPlayer.Play();
                        MessagingCenter.Send(this, "lastScanResponse", skuItem.Description);
                        Add(skuItem);
                        break;
                    }
                }
            }

            // Second pass, only if no unit code matched: a scan of the consumable's own code adds
            // one piece through the one-piece entry, which is found by its description.
            if (!found && consumable.Code != null && consumable.Code.Equals(scanResult.Value))
            {
                foreach (var skuItem in SkuUnitMos)
                {
                    if (skuItem.Description.Equals(Strings.onePiece))
                    {
                        found = true;
                        goodAudioPlayer.Play();
                        MessagingCenter.Send(this, "lastScanResponse", skuItem.Description);
                        Add(skuItem);
                        break;
                    }
                }
            }

            // An unmatched code plays the bad sound and shows a warning that closes after 2000 ms.
            if (!found)
            {
                badAudioPlayer.Play();

                await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.skuNotFound, null, Strings.alertError, false, closeDialogAfter: 2000));
            }
        }

        private async Task Save()
        {
            // NewValue is sent as the Amount for the current location; the second value of the
            // returned tuple is discarded.
            var (resp, _) = await bralaVoService.PostConsumableStock(new ConsumableStockUpdateRequest
            {
                LocationId = locationService.CurrentLocation.Id,
                ConsumableId = consumable.Id,
                Amount = NewValue
            });

            if (resp.Success)
            {
                // The local model is updated at once so the page reflects the saved stock.
                Consumable.NrInStockCurrentLocation = NewValue;

                await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Strings.alertSucces, async () =>
                {
                    // Inside the success dialog's callback, the consumable is reloaded from the
                    // service.
                    var (consumableResponse, consumableResult) = await bralaVoService.GetConsumableById(Consumable.Id);
                    if (consumableResponse.Success && consumableResult != null)
                    {
                        // Listeners receive the reloaded consumable mapped to TagScanResult. If
                        // the reload fails, nothing is sent, but navigation back still happens.
                        MessagingCenter.Send(this, "StockCorrection", mapper.MapThis(consumableResult).To<TagScanResult>());
                    }
                    await navigationService.GoBack();
                }, "", false, 2000));
            }
            else
            {
                // The failure warning is shown through the main thread.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true, closeDialogAfter: 2000));
                });
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Removing before adding leaves exactly one NFC handler attached, even when
            // OnAppearing runs several times.
            NFCScanEventHandler -= nfcScanResultHandler;
            NFCScanEventHandler += nfcScanResultHandler;
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            // Detaching here stops NFC reads from being counted while another page is on top.
            NFCScanEventHandler -= nfcScanResultHandler;
        }

        /// <summary>
        /// Drops the batch-scan subscriptions when the page is popped, in case a batch scan never
        /// sent its end message.
        /// </summary>
        public void OnPopped()
        {
            MessagingCenter.Unsubscribe<BatchScanningViewModel, ScanResult>(this, "batchScanResponse");
            MessagingCenter.Unsubscribe<BatchScanningViewModel, bool>(this, "batchScanEndResponse");
        }
    }
}
