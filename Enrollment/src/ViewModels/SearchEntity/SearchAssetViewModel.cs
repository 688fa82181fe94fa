/*
 * Runs the asset search screen on top of SearchBaseViewModel and acts on the asset the user picks.
 * It loads the current user's asset search history when built and adds each new query to it. Every
 * search goes to PostAssetSearch with the unlinked-only flag taken from AssetSearchEntity. A
 * clicked unit is fetched with GetUnitLinkInfo and broadcast as "AssetSelected", then
 * AssetSearchEntity.Behaviour decides whether to stop there, open a details page, or link the
 * scanned tag to it through TryLink. AssetSearchEntity must be assigned before a result is clicked
 * or an asset is created, because those paths dereference it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Extensions;
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Services.Limit;
using Enrollment.Services.Location;
using Enrollment.Services.Pagination;
using Enrollment.Services.Permission;
using Enrollment.Utils;
using Enrollment.Utils.Comparer;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.DetailsAsset;
using DorvoRix.Enums;
using DorvoRix.Models;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Searching;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AssetSearchResult = DorvoRix.BralaVo.Contracts.AssetSearchResult;

namespace Enrollment.ViewModels.SearchEntity
{
    public class SearchAssetViewModel : SearchBaseViewModel
    {
        /// <summary>
        /// Turns the scanned tag result into a ScanResult and then an AssetInfoRequest, only to
        /// read its ScanType for link requests.
        /// </summary>
        private readonly Mapper mapper;
        /// <summary>
        /// Receives the Reason of a refused link and may call back so TryLink retries with the soft
        /// limit overridden.
        /// </summary>
        private readonly ILimitService limitService;
        private readonly IUserPermissionService userPermissionService;

        /// <summary>
        /// Supplies Behaviour, ShowUnlinkedOnly and TagScanResult. After a successful link, TryLink
        /// writes the linked unit into its TagScanResult.
        /// </summary>
        public AssetSearchEntity AssetSearchEntity { get; set; }
        /// <summary>
        /// Null means no type has been picked. CreateAsset replaces null with an empty EntityType,
        /// whose null Id then selects the untyped custom fields.
        /// </summary>
        public EntityType SelectedType { get; set; }

        public IUserPermissionService UserPermissionService => userPermissionService;

        /// <summary>
        /// A new Command is built on every read, and each one runs CreateAsset.
        /// </summary>
        public ICommand CreateAssetCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await CreateAsset();
                });
            }
        }

        public SearchAssetViewModel(
            IBralaVoService gatewayService,
            INavigationService navigationService,
            ISearchHistoryService searchHistoryService,
            IBreadCrumbService<AssetSearchResult> breadCrumbService,
            IPagedRequestService<AssetSearchRequest> pagedRequestService,
            ILocationService locationService,
            Mapper mapper,
            ILimitService limitService,
            IUserPermissionService userPermissionService) : base(gatewayService, breadCrumbService, searchHistoryService, pagedRequestService, navigationService, locationService)
        {
            // History is looked up by the stored username and the Asset history type. It is filled
            // once here, and UpdateSearchHistory refills it after each query.
            var username = Preferences.Get("username", string.Empty);
            searchHistoryService.GetSearchHistory(username, SearchHistoryType.Asset).ForEach(SearchHistory.Add);
            this.mapper = mapper;
            this.limitService = limitService;
            this.userPermissionService = userPermissionService;
        }

        protected override async Task HandleUnitClicked(long unitId)
        {
            // Both a successful response and non-null unit info are needed to go on. Any other
            // outcome shows the generic error popup on the main thread.
            var (response, unitLinkInfo) = await gatewayService.GetUnitLinkInfo(unitId);

            if (response.Success && unitLinkInfo != null)
            {
                // The message is sent before the behaviour switch, so subscribers receive it under
                // every behaviour, not only MessagingCenter.
                MessagingCenter.Send<SearchAssetViewModel, UnitMo>(this, "AssetSelected", unitLinkInfo);

                switch (AssetSearchEntity.Behaviour)
                {
                    case SearchBehaviour.MessagingCenter:
                        return;

                    case SearchBehaviour.ShowDetail:
                        // A linked unit opens the asset details page with a TagScanResult built
                        // from the unit. An unlinked unit opens the generic entity detail page
                        // with the unit itself.
                        if (unitLinkInfo.Linked)
                        {
                            // Activatable holds only for A_TAG, and Active also needs a non-empty
                            // CurrentConfiguration, so an A_TAG with an empty configuration is
                            // activatable but not active. CanUpdateConfig needs A_TRACK and
                            // TagConfigUpdateAvailable exactly true, so a null flag counts as
                            // false. Value is the GetDevuid identifier when TagId is present;
                            // otherwise it is the first CODE identifier, or null if there is none.
                            var tagScanResult = new TagScanResult()
                            {
                                TagInfoResponse = new TagInfoResponse()
                                {
                                    Unit = unitLinkInfo,
                                    LinkedItemType = unitLinkInfo.Linked ? LinkType.ASSET : LinkType.NONE,
                                    Linked = unitLinkInfo.Linked,
                                    Activatable = TagType.A_TAG.Equals(unitLinkInfo.TagType),
                                    Active = TagType.A_TAG.Equals(unitLinkInfo.TagType) && !string.IsNullOrEmpty(unitLinkInfo.CurrentConfiguration),
                                    CanUpdateConfig = TagType.A_TRACK.Equals(unitLinkInfo.TagType) && unitLinkInfo.TagConfigUpdateAvailable == true,
                                    CurrentBattery = unitLinkInfo.CurrentBattery,
                                    CurrentConfiguration = unitLinkInfo.CurrentConfiguration,
                                    TagId = unitLinkInfo.TagId,
                                    TagType = unitLinkInfo.TagType,
                                    TagIdentifier = unitLinkInfo.TagId.HasValue ? GetDevuid(unitLinkInfo) : null,
                                    CurrentConfigurationCrc = unitLinkInfo.CurrentConfigurationCrc,
                                    CurrentFirmwareVersion = unitLinkInfo.CurrentFirmwareVersion,
                                    TargetConfigurationCrc = unitLinkInfo.TargetConfigurationCrc,
                                    TargetConfigurationDescription = unitLinkInfo.TargetConfigurationDescription,
                                    TargetFirmwareDescription = unitLinkInfo.TargetFirmwareDescription,
                                    TargetFirmwareVersion = unitLinkInfo.TargetFirmwareVersion
                                },
                                Value = unitLinkInfo.TagId.HasValue ? GetDevuid(unitLinkInfo) : unitLinkInfo.Identifiers.FirstOrDefault(i => IdentifierType.CODE.Equals(i.Type))?.Value
                            };

                            await navigationService.NavigateToAsync<DetailsAssetInfoViewModel>(true, tagScanResult);
                        }
                        else
                        {
                            await navigationService.NavigateToAsync<EntityDetailViewModel>(true, unitLinkInfo);
                        }
                        break;

                    // ScanType comes from the mapper chain, ScanValue from the scanned result and
                    // TargetId from the clicked unit. TryLink starts with the soft limit not
                    // overridden.
                    case SearchBehaviour.TryLink:
                        // The identifier type follows the scanned tag: Devuid when IsIxdalin is
                        // set, Chip otherwise.
                        var tagLinkRequest = new TagLinkRequest
                        {
                            ScanType = mapper.MapThis<ScanResult>(AssetSearchEntity.TagScanResult).To<AssetInfoRequest>().ScanType,
                            ScanValue = AssetSearchEntity.TagScanResult.Value,
                            TargetType = LinkTargetType.ASSET,
                            TargetId = unitId,
                            IdentifierType = AssetSearchEntity.TagScanResult.IsIxdalin ? TagIdentifierType.IXDALIN : TagIdentifierType.DRAVEREN
                        };

                        await TryLink(unitId, tagLinkRequest);
                        break;

                    // Any Behaviour value not matched by a case above throws.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true));
                });
            }
        }

        /// <summary>
        /// Returns the value of whichever LINKED_TAG_DEV_EUI or Chip identifier comes first in the
        /// list. For example, identifiers [CODE, Chip "X"] give "X". A null unit, a null or empty
        /// list, or no matching identifier gives null.
        /// </summary>
        private string GetDevuid(UnitLinkInfo unitLinkInfo)
        {
            return unitLinkInfo?.Identifiers != null && unitLinkInfo.Identifiers.Count > 0 ? unitLinkInfo.Identifiers.FirstOrDefault(i => IdentifierType.LINKED_TAG_DEV_EUI.Equals(i.Type) || IdentifierType.Chip.Equals(i.Type))?.Value : null;
        }

        /// <summary>
        /// Before posting, it blocks tags that are off: an A_TAG that is activatable but not
        /// active, or an A_TRACK whose IsNotActive() is true. Either case shows its own warning and
        /// stops. These checks are skipped when TagScanResult or its TagInfoResponse is null.
        /// </summary>
        private async Task TryLink(long unitId, TagLinkRequest tagLinkRequest, bool overrideSoftLimit = false)
        {
            if (AssetSearchEntity.TagScanResult != null && AssetSearchEntity.TagScanResult.TagInfoResponse != null)
            {
                if (TagType.A_TAG.Equals(AssetSearchEntity.TagScanResult.TagInfoResponse.TagType))
                {
                    if (AssetSearchEntity.TagScanResult.TagInfoResponse.Activatable && !AssetSearchEntity.TagScanResult.TagInfoResponse.Active)
                    {
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorLinkDeactivatedTag, null, Strings.alertError, true));

                        return;
                    }
                }
                else if (TagType.A_TRACK.Equals(AssetSearchEntity.TagScanResult.TagInfoResponse.TagType) && AssetSearchEntity.TagScanResult.TagInfoResponse.IsNotActive())
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorLinkDeactivatedTrack, null, Strings.alertError, true));

                    return;
                }
            }

            // The flag is written onto the request object itself, so the limit-service retry
            // reuses the same request with the flag set to true.
            tagLinkRequest.OverrideSoftLimit = overrideSoftLimit;

            var (response, tagLinkResponse) = await gatewayService.PostTagLink(tagLinkRequest);

            if (response.Success)
            {
                if (tagLinkResponse.Success)
                {
                    // After a successful link the unit is reloaded for the details page. If the
                    // reload fails, the method returns with no popup even though the link was
                    // made.
                    var (unitResponse, unitMo) = await gatewayService.GetUnitById(unitId);
                    if (!unitResponse.Success || unitMo == null)
                    {
                        return;
                    }

                    // A scan without tag info gets an empty TagInfoResponse, so the linked state
                    // and unit can be recorded on it.
                    if (AssetSearchEntity.TagScanResult.TagInfoResponse == null)
                    {
                        AssetSearchEntity.TagScanResult.TagInfoResponse = new TagInfoResponse();
                    }

                    AssetSearchEntity.TagScanResult.TagInfoResponse.Linked = true;
                    AssetSearchEntity.TagScanResult.TagInfoResponse.Unit = unitMo;
                    AssetSearchEntity.TagScanResult.TagInfoResponse.LinkedItemType = LinkType.ASSET;

                    // The success dialog's callback drops the last DetailsTagInfoViewModel from
                    // the back stack, then opens the asset details page with the updated scan
                    // result.
                    await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Strings.alertSucces, async () =>
                    {
                        await navigationService.RemoveLastFromBackStackAsync(typeof(DetailsTag.DetailsTagInfoViewModel));
                        await navigationService.NavigateToAsync<DetailsAssetInfoViewModel>(false, AssetSearchEntity.TagScanResult);
                    }));
                }
                else
                {
                    // A refused link is passed to the limit service with its Reason. If that
                    // service invokes the callback, TryLink runs again with the override set,
                    // going through the deactivated-tag checks once more.
                    await limitService.HandleResponseReason(tagLinkResponse.Reason, async () =>
                    {
                        await TryLink(unitId, tagLinkRequest, true);
                    });
                }
            }
            else
            {
                // Handles a failed gateway call, as distinct from a link that the server refused.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true));
                });
            }
        }

        protected override void HandleTypeClicked(AssetSearchResult type)
        {
            // A null type clears the selection; otherwise only Id and TypeDescription are copied
            // into a new EntityType.
            SelectedType = type is null ? null : new EntityType { Id = type.Id, Description = type.TypeDescription };
        }

        protected override void UpdateSearchHistory(string query)
        {
            // The query is stored first, then the visible list is cleared and reloaded, so it
            // shows the history as the service now returns it.
            var username = Preferences.Get("username", string.Empty);
            searchHistoryService.AddToSearchHistory(username, SearchHistoryType.Asset, query);
            SearchHistory.Clear();
            searchHistoryService.GetSearchHistory(username, SearchHistoryType.Asset).ForEach(SearchHistory.Add);
        }

        protected override async Task<(BralaVoResponse response, PagedResponse<AssetSearchResult> assets)> PostToGatewayService(AssetSearchRequest searchRequest)
        {
            // OnlyUnlinked is overwritten on every request, replacing whatever the caller had set.
            searchRequest.OnlyUnlinked = AssetSearchEntity.ShowUnlinkedOnly;
            return await gatewayService.PostAssetSearch(searchRequest);
        }

        /// <summary>
        /// Runs inside RunIsBusyTaskAsync, loads the custom fields for the selected type, and opens
        /// the create page.
        /// </summary>
        private async Task CreateAsset()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                if (SelectedType == null)
                {
                    SelectedType = new EntityType();
                }

                BralaVoResponse response;
                List<CustomFieldMo> customfields;
                // With no type Id, it asks for fields of entities without a type
                // (noEntityTypeOnly). Otherwise it asks for the fields of the chosen type.
                if (SelectedType.Id == null)
                {
                    (response, customfields) = await gatewayService.GetCustomFields("UNITS", null, noEntityTypeOnly: true);
                }
                else
                {
                    (response, customfields) = await gatewayService.GetCustomFields("UNITS", SelectedType.Id, null);
                }

                if (response.Success)
                {
                    // A null list leaves any CustomFields already on SelectedType in place. A
                    // non-null list replaces them and is sorted in place with CustomFieldComparer.
                    if (customfields != null)
                    {
                        SelectedType.CustomFields = customfields;
                        SelectedType.CustomFields.Sort(new CustomFieldComparer());
                    }
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true));
                    });
                    // A failed field lookup stops here, so the create page is never opened.
                    return;
                }

                SelectedType.LinkType = LinkType.ASSET;
                // In TryLink mode, a link request without a TargetId travels with the type to the
                // create page.
                if (AssetSearchEntity.Behaviour.Equals(SearchBehaviour.TryLink))
                {
                    SelectedType.TagLinkRequest = new TagLinkRequest
                    {
                        ScanType = mapper.MapThis<ScanResult>(AssetSearchEntity.TagScanResult).To<AssetInfoRequest>().ScanType,
                        ScanValue = AssetSearchEntity.TagScanResult.Value,
                        TargetType = LinkTargetType.ASSET,
                        IdentifierType = AssetSearchEntity.TagScanResult.IsIxdalin ? TagIdentifierType.IXDALIN : TagIdentifierType.DRAVEREN,
                    };
                }
                await navigationService.NavigateToAsync<CreateEntityViewModel>(true, SelectedType);
            });
        }
    }
}
