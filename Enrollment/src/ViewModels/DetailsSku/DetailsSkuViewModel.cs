/*
 * Backs a details page for one stock keeping unit: it checks the amount and description held in
 * SkuDetailsData, then creates, updates or deletes the unit through the gateway service. On
 * success it mirrors the change into the consumable's locally held list of units, so the
 * consumable info page reflects it without another request. A success popup's callback then drops
 * the last consumable info page from the back stack and pushes a new one carrying the same
 * ConsumableResult. While the page is visible, tag scans raised through the base class's
 * TagScanEventHandler write the scanned value into the unit's code. Failed create and update
 * responses are mapped to a localized warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DorvoRix.BralaVo;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Scanning;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;
using Enrollment.Models;
using Enrollment.Utils;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.DetailsConsumable;
using DorvoRix.Services.DevicePermission;
using DorvoRix.Services.Internet;
using DorvoRix.Services.Resource;
using DorvoRix.Services.Scanning.ACR;
using AppResources = Enrollment.Resources;

namespace Enrollment.ViewModels.DetailsSku;

public class DetailsSkuViewModel : TagScanBaseViewModel
{
    private readonly IBralaVoService gatewayService;
    private readonly Mapper mapper;
    /// <summary>
    /// Static, so each new instance replaces it with its own handler; holding one delegate object
    /// lets OnAppearing and OnDisappearing remove exactly what they added.
    /// </summary>
    private static EventHandler<TagScanResult> onScan;

    private SkuDetailsData skuDetailsData;
    public SkuDetailsData SkuDetailsData
    {
        get => skuDetailsData;
        // Null and values that Equals the current data are ignored, so Title changes only when a
        // different data object arrives.
        set
        {
            if (value == null)
            {
                return;
            }

            if (value.Equals(SkuDetailsData))
            {
                return;
            }

            SetProperty(ref skuDetailsData, value);
            // The page title follows the unit's consumable name, read from the newly stored data.
            Title = SkuDetailsData.Sku.ConsumableName;
        }
    }

    /// <summary>
    /// Each read of these properties builds a new Command around the matching private method.
    /// </summary>
    public ICommand ShowInfoCommand => new Command(async () => await ShowConsumableInfo());

    public ICommand SaveSkuCommand => new Command(async () => await SaveSku());

    public ICommand EditSkuCommand => new Command(async () => await EditSku());

    public ICommand DeleteSkuCommand => new Command(async () => await DeleteSku());

    public DetailsSkuViewModel(
        IBralaVoService gatewayService,
        INavigationService navigationService,
        IBarcodeScanService barcodeScanService,
        IDevicePermissionService devicePermissionService,
        Mapper mapper,
        IResourceService resourceService,
        INoInternetService noInternetService,
        IExternalReaderService externalReaderService) : base(navigationService, barcodeScanService, gatewayService, mapper, devicePermissionService, resourceService, noInternetService, externalReaderService)
    {
        this.gatewayService = gatewayService;
        this.mapper = mapper;
        onScan = HandleScanningAsync;
    }

    public override void OnAppearing()
    {
        base.OnAppearing();

        // Removing before adding keeps a single subscription even when OnAppearing runs several
        // times without OnDisappearing; removing a delegate that is not subscribed does nothing.
        TagScanEventHandler -= onScan;
        TagScanEventHandler += onScan;
    }

    public override void OnDisappearing()
    {
        base.OnDisappearing();

        // Unsubscribing stops scans from changing this unit's code while another page is shown.
        TagScanEventHandler -= onScan;
    }

    private async Task ShowConsumableInfo()
    {
        await RunIsBusyTaskAsync.Execute(async () =>
        {
            // Drops the last consumable info page from the back stack before pushing a new one
            // with the current consumable result.
            await navigationService.RemoveLastFromBackStackAsync(typeof(DetailsConsumableInfoViewModel));
            await navigationService.NavigateToAsync<DetailsConsumableInfoViewModel>(true, SkuDetailsData.ConsumableResult);
        });
    }

    /// <summary>
    /// Amount is a nullable int, and both null and 0 are rejected; for example, an Amount of 0
    /// shows the noAmount warning and returns false. A description that is null or empty is
    /// rejected, but one of only spaces passes.
    /// </summary>
    private async Task<bool> ValidateSku()
    {
        if (SkuDetailsData.Sku.Amount == default(int) || SkuDetailsData.Sku.Amount == null)
        {
            await navigationService.ShowPopupAsync<DialogViewModel>(
                new WarningDialogConfigModel(AppResources.Strings.noAmount, null, AppResources.Strings.alertWarning, false, 2000));
            return false;
        }

        if (string.IsNullOrEmpty(SkuDetailsData.Sku.Description))
        {
            await navigationService.ShowPopupAsync<DialogViewModel>(
                new WarningDialogConfigModel(AppResources.Strings.noName, null, AppResources.Strings.alertWarning, false, 2000));
            return false;
        }

        return true;
    }

    private async Task EditSku()
    {
        if (!await ValidateSku())
        {
            return;
        }

        // Validation has already ruled out a null Amount, so GetValueOrDefault below sends the
        // entered value.
        var id = skuDetailsData.Sku.Id;
        var (gatewayResponse, _) = await gatewayService.PutSkuById(id, new StockKeepingUnitUpdateRequest
        {
            Consumable = SkuDetailsData.Sku.Consumable,
            Description = SkuDetailsData.Sku.Description,
            Cost = SkuDetailsData.Sku.Cost,
            Code = SkuDetailsData.Sku.Code,
            Amount = SkuDetailsData.Sku.Amount.GetValueOrDefault()
        });
        if (gatewayResponse.Success)
        {
            // The local list is updated before the popup, so its navigation callback passes a
            // ConsumableResult that already holds the edited unit.
            UpdateSkuInConsumable();

            await navigationService.ShowPopupAsync<DialogViewModel>(
                new SuccessDialogConfigModel(AppResources.Strings.alertSucces,
                    async () =>
                    {
                        await navigationService.RemoveLastFromBackStackAsync(
                            typeof(DetailsConsumableInfoViewModel));
                        await navigationService.NavigateToAsync<DetailsConsumableInfoViewModel>(
                            false,
                            skuDetailsData.ConsumableResult);
                    }, "", false, 2000));
        }
        else
        {
            await HandleError(gatewayResponse);
        }
    }

    /// <summary>
    /// Merges the current unit into the consumable's StockKeepingUnits list, matching by Id. It
    /// returns early when there is no data or no consumable in the tag info response, and creates
    /// the list when it is null. A match has its fields overwritten in place, so the same object
    /// stays in the list; with no match the mapped unit is appended.
    /// </summary>
    private void UpdateSkuInConsumable()
    {
        if (skuDetailsData == null)
        {
            return;
        }

        if (SkuDetailsData.ConsumableResult?
            .TagInfoResponse?
            .Consumable == null)
        {
            return;
        }

        if (SkuDetailsData.ConsumableResult.TagInfoResponse.Consumable.StockKeepingUnits == null)
        {
            SkuDetailsData.ConsumableResult.TagInfoResponse.Consumable.StockKeepingUnits = new List<StockKeepingUnitMo>();
        }

        var existedSku = SkuDetailsData.ConsumableResult.TagInfoResponse.Consumable.StockKeepingUnits
            .FirstOrDefault(s => s.Id.Equals(skuDetailsData.Sku.Id));

        // The mapper turns the page model into the list's element type; its fields are then copied
        // across or the new object is added.
        var newSku = mapper.MapThis<DetailsSkuModel>(skuDetailsData.Sku)
            .To<StockKeepingUnitMo>();

        if (existedSku != null)
        {
            existedSku.Amount = newSku.Amount;
            existedSku.Code = newSku.Code;
            existedSku.Consumable = newSku.Consumable;
            existedSku.ConsumableName = newSku.ConsumableName;
            existedSku.Cost = newSku.Cost;
            existedSku.Description = newSku.Description;
            existedSku.EntityType = newSku.EntityType;
            existedSku.EntityTypeDescription = newSku.EntityTypeDescription;
            existedSku.Id = newSku.Id;
        }
        else
        {
            SkuDetailsData.ConsumableResult.TagInfoResponse.Consumable.StockKeepingUnits.Add(newSku);
        }
    }

    private async Task SaveSku()
    {
        if (!await ValidateSku())
        {
            return;
        }

        // A Consumable of 0 means the unit has no consumable set, so the id comes from the scanned
        // consumable instead; for example, Sku.Consumable 0 and tag consumable Id 42 send
        // Consumable 42.
        var (response, id) = await gatewayService.PostSkuCreate(new StockKeepingUnitCreateRequest
        {
            Consumable = SkuDetailsData.Sku.Consumable == 0 ? SkuDetailsData.ConsumableResult.TagInfoResponse.Consumable.Id : SkuDetailsData.Sku.Consumable,
            Description = SkuDetailsData.Sku.Description,
            Cost = SkuDetailsData.Sku.Cost,
            Code = SkuDetailsData.Sku.Code,
            Amount = SkuDetailsData.Sku.Amount.GetValueOrDefault()
        });
        if (response.Success)
        {
            // The id returned by the gateway is stored first, so the Id lookup in
            // UpdateSkuInConsumable matches the new unit.
            SkuDetailsData.Sku.Id = id.Value; 
            
            UpdateSkuInConsumable();

            await navigationService.ShowPopupAsync<DialogViewModel>(
                new SuccessDialogConfigModel(AppResources.Strings.alertSucces,
                    async () =>
                    {
                        await navigationService.RemoveLastFromBackStackAsync(
                            typeof(DetailsConsumableInfoViewModel));
                        await navigationService.NavigateToAsync<DetailsConsumableInfoViewModel>(false,
                            skuDetailsData.ConsumableResult);
                    }, "", false, 2000));
        }
        else
        {
            await HandleError(response);
        }
    }

    /// <summary>
    /// Deletes without validation; on success the matching unit is removed from the local list
    /// before the same popup-and-navigate sequence as save and edit.
    /// </summary>
    private async Task DeleteSku()
    {
        var id = skuDetailsData.Sku.Id;
        var response = await gatewayService.DeleteSkuById(id);
        if (response.Success)
        {
            var existedSku = SkuDetailsData.ConsumableResult.TagInfoResponse.Consumable.StockKeepingUnits
                .FirstOrDefault(s => s.Id.Equals(skuDetailsData.Sku.Id));

            if (existedSku != null)
            {
                SkuDetailsData.ConsumableResult.TagInfoResponse.Consumable.StockKeepingUnits.Remove(existedSku);
            }

            await navigationService.ShowPopupAsync<DialogViewModel>(
                new SuccessDialogConfigModel(AppResources.Strings.alertSucces, async () =>
                {
                    await navigationService.RemoveLastFromBackStackAsync(
                        typeof(DetailsConsumableInfoViewModel));
                    await navigationService.NavigateToAsync<DetailsConsumableInfoViewModel>(false,
                        skuDetailsData.ConsumableResult);
                }, "", false, 2000));
        }
        else
        {
            // A failed delete shows the generic error on the main thread and does not read the
            // response content the way HandleError does.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await navigationService.ShowPopupAsync<DialogViewModel>(
                    new WarningDialogConfigModel(AppResources.Strings.errorMessage, null,
                        AppResources.Strings.alertError, true, 2000));
            });
        }
    }

    /// <summary>
    /// A non-null scan result's Value overwrites the unit's Code; nothing else about the unit
    /// changes.
    /// </summary>
    private void HandleScanningAsync(object sender, TagScanResult scanResult)
    {
        if (scanResult != null)
        {
            SkuDetailsData.Sku.Code = scanResult.Value;
        }
    }

    /// <summary>
    /// Turns a failed gateway response into a specific message when its content names a
    /// StockKeepingUnitValidationError. Escaped and plain quotes are stripped first, so content
    /// such as "QR_CODE_NOT_UNIQUE" wrapped in quotes parses to that value. Null or blank content,
    /// or text that does not parse, gives the generic error message.
    /// </summary>
    private async Task HandleError(BralaVoResponse response)
    {
        if (response != null && !string.IsNullOrWhiteSpace(response.Content))
        {
            // Without an ignoreCase argument the parse is case sensitive; a numeric string also
            // parses, and a number with no named member falls through to the default case.
            if (!Enum.TryParse(
                    response.Content.Replace("\\\"", "").Replace("\"", ""),
                    out StockKeepingUnitValidationError error))
            {
                await ShowError(AppResources.Strings.errorMessage);
                return;
            }

            switch (error)
            {
                case StockKeepingUnitValidationError.QR_CODE_NOT_UNIQUE:
                    await ShowError(AppResources.Strings.qrCodeNotUnique);
                    break;
                case StockKeepingUnitValidationError.DESCRIPTION_REQUIRED:
                    await ShowError(AppResources.Strings.descriptionRequired);
                    break;
                case StockKeepingUnitValidationError.DESCRIPTION_NOT_UNIQUE:
                    await ShowError(AppResources.Strings.descriptionNotUnique);
                    break;
                case StockKeepingUnitValidationError.INVALID_ENTITY_TYPE:
                    await ShowError(AppResources.Strings.invalidEntityType);
                    break;
                case StockKeepingUnitValidationError.INVALID_CONSUMABLE:
                    await ShowError(AppResources.Strings.invalidConsumable);
                    break;
                case StockKeepingUnitValidationError.INVALID_CUSTOMER:
                    await ShowError(AppResources.Strings.invalidCustomer);
                    break;
                // Covers enum values with no dedicated message.
                default:
                    await ShowError(AppResources.Strings.errorMessage);
                    break;
            }
        }
        else
        {
            await ShowError(AppResources.Strings.errorMessage);
        }
    }

    /// <summary>
    /// Every error shown through here uses the same warning dialog, with the alertError title and
    /// the given body.
    /// </summary>
    private async Task ShowError(string body)
    {
        await navigationService.ShowPopupAsync<DialogViewModel>(
            new WarningDialogConfigModel(body, null,
                AppResources.Strings.alertError, true, 2000));
    }

}
