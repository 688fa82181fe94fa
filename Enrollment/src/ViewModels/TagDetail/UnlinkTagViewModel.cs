/*
 * Lets the user unlink the tag in TagScanResult from the unit, consumable or SKU it is attached
 * to. Assigning TagScanResult fills the display name and type. OnAppearing loads the unlink
 * reasons the user picks from. Save requires a chosen reason and then posts the unlink. On
 * success, Save clears the link in the in-memory result and shows a popup that leads to the
 * details page. On failure, it shows a retry popup that can repeat the same call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using DorvoRix.BralaVo;
using DorvoRix.Services.Navigation;
using DorvoRix.Interfaces;
using MvvmHelpers;
using DorvoRix.BralaVo.Contracts;
using Enrollment.Extensions;
using Enrollment.Models;
using Xamarin.Essentials;
using DorvoRix.ViewModels.PopUps;
using Enrollment.ViewModels.DetailsConsumable;
using Enrollment.ViewModels.Popups;
using Enrollment.ViewModels.SearchEntity;

namespace Enrollment.ViewModels.TagDetail
{
    public class UnlinkTagViewModel : BaseViewModel, IPageAppearing
    {
        private TagScanResult tagScanResult;
        public TagScanResult TagScanResult
        {
            get => tagScanResult;
            set
            {
                // Null and equal results are ignored. On a change, the display fields come from
                // the unit first, then the consumable, and otherwise are empty, so a result with
                // both a unit and a consumable shows the unit's name and type.
                if (value == null || value.Equals(tagScanResult))
                    return;

                SetProperty(ref tagScanResult, value, nameof(TagScanResult));

                EntityName = value?.TagInfoResponse.Unit != null ? value.TagInfoResponse.Unit.Name : value?.TagInfoResponse.Consumable != null ? value.TagInfoResponse.Consumable.Description : string.Empty;

                EntityType = value?.TagInfoResponse.Unit != null ? value.TagInfoResponse.Unit.EntityTypeDescription : value?.TagInfoResponse.Consumable != null ? value.TagInfoResponse.Consumable.EntityTypeDescription : string.Empty;
            }
        }

        private string entityName;
        public string EntityName
        {
            get => entityName;
            set => SetProperty(ref entityName, value, nameof(EntityName));
        }

        private string entityType;
        public string EntityType
        {
            get => entityType;
            set => SetProperty(ref entityType, value, nameof(EntityType));
        }

        /// <summary>
        /// The list is filled in OnAppearing and stays as it was when that request fails.
        /// </summary>
        private List<UnlinkReasonMo> unlinkReasons;
        public List<UnlinkReasonMo> UnlinkReasons
        {
            get => unlinkReasons;
            set => SetProperty(ref unlinkReasons, value, nameof(UnlinkReasons));
        }

        private UnlinkReasonMo selectedReason;
        public UnlinkReasonMo SelectedReason
        {
            get => selectedReason;
            set => SetProperty(ref selectedReason, value, nameof(SelectedReason));
        }

        private string comment;
        public string Comment
        {
            get => comment;
            set => SetProperty(ref comment, value, nameof(Comment));
        }

        public ICommand SaveCommand =>
            new Command(async () => await Save());

        private readonly IBralaVoService gatewayService;
        private readonly INavigationService navigationService;

        public UnlinkTagViewModel(IBralaVoService gatewayService, INavigationService navigationService)
        {
            this.gatewayService = gatewayService;
            this.navigationService = navigationService;
        }

        /// <summary>
        /// The reasons are reloaded every time the page appears. On failure the current list is
        /// kept and an error popup is shown on the main thread.
        /// </summary>
        public async void OnAppearing()
        {
            var (bralaVoResponse, unlinkReasons) = await gatewayService.GetUnlinkReasons();

            if (bralaVoResponse.Success)
                UnlinkReasons = unlinkReasons;
            else
                await MainThread.InvokeOnMainThreadAsync(async () =>
                    await navigationService.ShowPopupAsync<DialogViewModel>(
                        new WarningDialogConfigModel(
                            Resources.Strings.errorMessage,
                            null,
                            Resources.Strings.alertError,
                            true,
                            2000
                        )
                    )
                );
        }

        public void OnDisappearing()
        {
        }

        /// <summary>
        /// Nothing is sent without a selected reason; in that case only a warning popup appears.
        /// </summary>
        async Task Save()
        {
            // tagId is used only in the messages shown to the user. A value starting with C6C4
            // gets 7C prepended, so C6C4AB becomes 7CC6C4AB, while the request still sends the raw
            // TagScanResult.Value.
            var tagId = TagScanResult.Value;

            if (!string.IsNullOrWhiteSpace(tagId) && tagId.StartsWith("C6C4"))
            {
                tagId = "7C" + tagId;
            }

            if (SelectedReason == null)
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                    await navigationService.ShowPopupAsync<DialogViewModel>(
                        new WarningDialogConfigModel(
                            Resources.Strings.unlinkNoReason,
                            null,
                            Resources.Strings.alertError,
                            true,
                            2000
                        )
                    )
                );
                return;
            }

            // The target is the unit if there is one, otherwise the consumable, otherwise the SKU.
            // TargetType and ScanType are derived from the same response and from the scan source.
            var unlinkConsumableRequest = new TagUnlinkRequest
            {
                TargetId = TagScanResult.TagInfoResponse.Unit?.Id ?? TagScanResult.TagInfoResponse.Consumable?.Id ?? TagScanResult.TagInfoResponse.Sku.Id,
                UnlinkReason = SelectedReason.Key,
                UnlinkReasonComment = Comment,
                TargetType = TagScanResult.TagInfoResponse.ToLinkTargetType(),
                ScanValue = TagScanResult.Value,
                ScanType = tagScanResult.Source.ToAssetInfoScanType()
            };

            // The call itself is kept so that the retry popup can make it again.
            System.Func<Task<BralaVoResponse>> taskToRetry = () => gatewayService.PostTagUnlink(unlinkConsumableRequest);

            var response = await taskToRetry();

            // The in-memory result is updated to match the server, so the details page opened next
            // no longer shows the link.
            if (response.Success)
            {
                TagScanResult.TagInfoResponse.Linked = false;
                TagScanResult.TagInfoResponse.LinkedItemType = LinkType.NONE;

                // Each of the unit, consumable and SKU loses its Code only when that code equals
                // the scanned value; a different code on the same entity is kept.
                if (TagScanResult.TagInfoResponse.Unit != null && TagScanResult.TagInfoResponse.Unit.Code != null && TagScanResult.Value != null && TagScanResult.TagInfoResponse.Unit.Code.Equals(TagScanResult.Value))
                {
                    TagScanResult.TagInfoResponse.Unit.Code = null;
                }
                if (TagScanResult.TagInfoResponse.Consumable != null && TagScanResult.TagInfoResponse.Consumable.Code != null && TagScanResult.Value != null && TagScanResult.TagInfoResponse.Consumable.Code.Equals(TagScanResult.Value))
                {
                    TagScanResult.TagInfoResponse.Consumable.Code = null;
                }
                if (TagScanResult.TagInfoResponse.Sku != null && TagScanResult.TagInfoResponse.Sku.Code != null && TagScanResult.Value != null && TagScanResult.TagInfoResponse.Sku.Code.Equals(TagScanResult.Value))
                {
                    TagScanResult.TagInfoResponse.Sku.Code = null;
                }

                await navigationService.ShowPopupAsync<DialogViewModel>(
                        new SuccessDialogConfigModel(
                            Resources.Strings.tag + " " + tagId + " " + Resources.Strings.availableAgain,
                            async () => {
                                // This runs from the success popup's callback. A result with a
                                // consumable opens consumable details with the whole result;
                                // otherwise the unit is opened in the entity detail page.
                                if (TagScanResult.TagInfoResponse.Consumable != null)
                                {
                                    await navigationService.NavigateToAsync<DetailsConsumableInfoViewModel>(false, TagScanResult);
                                }
                                else
                                {
                                    await navigationService.NavigateToAsync<EntityDetailViewModel>(false, TagScanResult.TagInfoResponse.Unit);
                                }
                            },
                            Resources.Strings.alertSucces
                        )
                    );
            }
            else
            {
                // The retry popup receives the same delegate, so a retry posts the identical
                // request and reports its own success or failure message.
                await navigationService.ShowPopupAsync<RetryTaskViewModel>(
                        new RetryTaskDataModel
                        {
                            Message = Resources.Strings.unlinkFailed,
                            TaskToRetry = taskToRetry,
                            RetrySuccessMessage = Resources.Strings.tag + " " + tagId + " " + Resources.Strings.availableAgain,
                            RetryFailedMessage = Resources.Strings.unlinkFailedTryLater
                        }
                    );
            }
        }
    }
}
