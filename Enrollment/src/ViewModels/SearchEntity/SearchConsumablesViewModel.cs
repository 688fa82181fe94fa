/*
 * Runs the consumable search screen, following the same flow as the asset search with
 * consumable-specific calls and rules. It loads and updates the Consumable history type and
 * searches through PostConsumableSearch with the unlinked-only flag from AssetSearchEntity. A
 * clicked item is fetched with GetConsumableById and broadcast as "ConsumableSelected", then
 * Behaviour decides whether to stop, open consumable details, or link the scanned tag. TryLink
 * refuses A_TAG and A_TRACK tags and can retry with the soft limit overridden through the limit
 * service. AssetSearchEntity must be set before a result is clicked or a consumable is created.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Models;
using Enrollment.Resources;
using Enrollment.Services.Limit;
using Enrollment.Services.Location;
using Enrollment.Services.Pagination;
using Enrollment.Utils;
using Enrollment.Utils.Comparer;
using Enrollment.ViewModels.Base;
using Enrollment.ViewModels.DetailsConsumable;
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
    public class SearchConsumablesViewModel : SearchBaseViewModel
    {
        /// <summary>
        /// Used to turn the scanned result into an AssetInfoRequest for its ScanType, and to map a
        /// ConsumableMo to a TagScanResult for the details page.
        /// </summary>
        private readonly Mapper mapper;
        /// <summary>
        /// Receives the Reason of a refused link and may call back to retry with the override set.
        /// </summary>
        private readonly ILimitService limitService;

        /// <summary>
        /// Supplies Behaviour, ShowUnlinkedOnly and TagScanResult. TryLink writes the linked
        /// consumable into its TagScanResult.
        /// </summary>
        public AssetSearchEntity AssetSearchEntity { get; set; }
        /// <summary>
        /// Null until a type is clicked. CreateConsumable replaces null with an empty EntityType,
        /// whose null Id selects the untyped fields.
        /// </summary>
        public EntityType SelectedType { get; set; }

        /// <summary>
        /// Builds a new Command on every read, and each one runs CreateConsumable.
        /// </summary>
        public ICommand CreateConsumableCommand
        {
            get
            {
                return new Command(async () =>
                {
                    await CreateConsumable();
                });
            }
        }

        public SearchConsumablesViewModel(
            IBreadCrumbService<AssetSearchResult> breadCrumbService,
            IPagedRequestService<AssetSearchRequest> pagedRequestService,
            IBralaVoService gatewayService,
            ISearchHistoryService searchHistoryService,
            INavigationService navigationService,
            ILocationService locationService,
            Mapper mapper,
            ILimitService limitService) : base(gatewayService, breadCrumbService, searchHistoryService, pagedRequestService, navigationService, locationService)
        {
            // History is looked up by the stored username under the Consumable type. It is loaded
            // once here and refreshed by UpdateSearchHistory.
            var username = Preferences.Get("username", string.Empty);
            this.mapper = mapper;
            this.limitService = limitService;
            searchHistoryService.GetSearchHistory(username, SearchHistoryType.Consumable).ForEach(SearchHistory.Add);
        }

        protected override async Task HandleUnitClicked(long itemId)
        {
            // Needs a successful response and a non-null consumable. Otherwise it shows the
            // generic error popup on the main thread.
            var (response, consumableMo) = await gatewayService.GetConsumableById(itemId);

            if (response.Success && consumableMo != null)
            {
                // The message is sent before the switch, so subscribers receive it under every
                // behaviour.
                MessagingCenter.Send(this, "ConsumableSelected", consumableMo);

                switch (AssetSearchEntity.Behaviour)
                {
                    case SearchBehaviour.MessagingCenter:
                        return;

                    case SearchBehaviour.ShowDetail:
                        // The details page takes a TagScanResult, so the consumable is mapped into
                        // one.
                        await navigationService.NavigateToAsync<DetailsConsumableInfoViewModel>(true, mapper.MapThis<ConsumableMo>(consumableMo).To<TagScanResult>());
                        break;

                    // The request targets the clicked item as a CONSUMABLE. No IdentifierType is
                    // set here.
                    case SearchBehaviour.TryLink:
                        var tagLinkRequest = new TagLinkRequest
                        {
                            ScanType = mapper.MapThis<ScanResult>(AssetSearchEntity.TagScanResult).To<AssetInfoRequest>().ScanType,
                            ScanValue = AssetSearchEntity.TagScanResult.Value,
                            TargetType = LinkTargetType.CONSUMABLE,
                            TargetId = itemId,
                        };

                        await TryLink(consumableMo, tagLinkRequest);
                        break;
                    // Any unmatched Behaviour value throws.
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
        /// When tag info is present, A_TAG and A_TRACK tags are rejected with their own warnings
        /// and nothing is posted. Without TagScanResult or TagInfoResponse, the request goes
        /// straight to the gateway.
        /// </summary>
        private async Task TryLink(ConsumableMo consumableMo, TagLinkRequest tagLinkRequest, bool overrideSoftLimit = false)
        {
            if (AssetSearchEntity.TagScanResult != null && AssetSearchEntity.TagScanResult.TagInfoResponse != null)
            {
                if (TagType.A_TAG.Equals(AssetSearchEntity.TagScanResult.TagInfoResponse.TagType))
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorLinkATagToConsumable, null, Strings.alertError, true));
                    return;
                }
                else if (TagType.A_TRACK.Equals(AssetSearchEntity.TagScanResult.TagInfoResponse.TagType))
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorLinkATrackToConsumable, null, Strings.alertError, true));
                    return;
                }
            }

            // The flag is set on the shared request, so a retry posts the same request with the
            // override set to true.
            tagLinkRequest.OverrideSoftLimit = overrideSoftLimit;

            var (response, tagLinkResponse) = await gatewayService.PostTagLink(tagLinkRequest);

            if (response.Success)
            {
                // Unlike the asset path, nothing is reloaded. The consumable fetched on click is
                // stored as the linked item.
                if (tagLinkResponse.Success)
                {
                    // A scan without tag info gets an empty TagInfoResponse, so the link result
                    // can be recorded.
                    if (AssetSearchEntity.TagScanResult.TagInfoResponse == null)
                    {
                        AssetSearchEntity.TagScanResult.TagInfoResponse = new TagInfoResponse();
                    }

                    AssetSearchEntity.TagScanResult.TagInfoResponse.Linked = true;
                    AssetSearchEntity.TagScanResult.TagInfoResponse.Consumable = consumableMo;
                    AssetSearchEntity.TagScanResult.TagInfoResponse.LinkedItemType = LinkType.CONSUMABLE;

                    // The success dialog's callback removes the last DetailsTagInfoViewModel from
                    // the back stack, then opens consumable details with the updated scan result.
                    await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Strings.alertSucces, async () =>
                    {
                        await navigationService.RemoveLastFromBackStackAsync(typeof(DetailsTag.DetailsTagInfoViewModel));
                        await navigationService.NavigateToAsync<DetailsConsumableInfoViewModel>(false, AssetSearchEntity.TagScanResult);
                    }));
                }
                else
                {
                    // The limit service decides from Reason whether to call back. The retry passes
                    // the tag-type checks again before posting.
                    await limitService.HandleResponseReason(tagLinkResponse.Reason, async () =>
                    {
                        await TryLink(consumableMo, tagLinkRequest, true);
                    });
                }
            }
            else
            {
                // Handles a failed gateway call, as distinct from a link refused by the server.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Strings.errorMessage, null, Strings.alertError, true));
                });
            }
        }

        /// <summary>
        /// Stores the query, then clears and reloads the visible list from the service.
        /// </summary>
        protected override void UpdateSearchHistory(string query)
        {
            var username = Preferences.Get("username", string.Empty);
            searchHistoryService.AddToSearchHistory(username, SearchHistoryType.Consumable, query);
            SearchHistory.Clear();
            searchHistoryService.GetSearchHistory(username, SearchHistoryType.Consumable).ForEach(SearchHistory.Add);
        }

        protected override async Task<(BralaVoResponse response, PagedResponse<AssetSearchResult> assets)> PostToGatewayService(AssetSearchRequest searchRequest)
        {
            // OnlyUnlinked is forced from AssetSearchEntity on every request.
            searchRequest.OnlyUnlinked = AssetSearchEntity.ShowUnlinkedOnly;
            return await gatewayService.PostConsumableSearch(searchRequest);
        }

        /// <summary>
        /// A null type clears the selection; otherwise a new EntityType gets the Id and
        /// TypeDescription.
        /// </summary>
        protected override void HandleTypeClicked(AssetSearchResult type)
        {
            if (type is not null)
            {
                SelectedType = new EntityType();
                SelectedType.Id = type.Id;
                SelectedType.Description = type.TypeDescription;
            }
            else
            {
                SelectedType = null;
            }
        }

        /// <summary>
        /// Runs inside RunIsBusyTaskAsync, loads the custom fields for the selected type, and opens
        /// the create page.
        /// </summary>
        private async Task CreateConsumable()
        {
            await RunIsBusyTaskAsync.Execute(async () =>
            {
                if (SelectedType == null)
                {
                    SelectedType = new EntityType();
                }

                BralaVoResponse response;
                List<CustomFieldMo> customfields;
                // With no type Id it asks for untyped consumable fields. Otherwise it asks for the
                // fields of the chosen type.
                if (SelectedType.Id == null)
                {
                    (response, customfields) = await gatewayService.GetCustomFields("CONSUMABLES", null, noEntityTypeOnly: true);
                }
                else
                {
                    (response, customfields) = await gatewayService.GetCustomFields("CONSUMABLES", SelectedType.Id, false);
                }

                if (response.Success)
                {
                    // A null list keeps the existing CustomFields; a non-null one replaces them
                    // and is sorted in place.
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
                    // A failed lookup returns before navigation.
                    return;
                }

                SelectedType.LinkType = LinkType.CONSUMABLE;
                // In TryLink mode, the create page receives a link request without a TargetId.
                if (AssetSearchEntity.Behaviour.Equals(SearchBehaviour.TryLink))
                {
                    SelectedType.TagLinkRequest = new TagLinkRequest
                    {
                        ScanType = mapper.MapThis<ScanResult>(AssetSearchEntity.TagScanResult).To<AssetInfoRequest>().ScanType,
                        ScanValue = AssetSearchEntity.TagScanResult.Value,
                        TargetType = LinkTargetType.CONSUMABLE,
                    };
                }

                await navigationService.NavigateToAsync<CreateEntityViewModel>(true, SelectedType);
            });
        }
    }
}
