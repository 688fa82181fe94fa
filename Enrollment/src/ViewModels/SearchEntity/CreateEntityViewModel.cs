/*
 * Drives a form for creating an asset or consumable of a chosen entity type, made of a validated
 * name, dynamic custom-field entries built from that type, and an optional avatar picture.
 * Assigning EntityType rebuilds CustomFieldsView. SaveCommand validates every DynamicEntry and the
 * name, saves attachment entries, and then branches on the type's LinkType to SaveAsset or
 * SaveConsumable. Both save paths upload a picked avatar through SaveAvatar and post the create
 * request. They then either link a pending tag through TryLink or show a success dialog that
 * navigates to a details page. Limit rejections go to the limit service with a retry callback that
 * sets an override-soft-limit flag, while newAvatarArray carries the picked bytes from the
 * MessagingCenter handler into both save paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading;
using Enrollment.CustomComponents.DynamicEntry;
using Enrollment.Extensions;
using Enrollment.Models;
using Enrollment.Utils.Comparer;
using Enrollment.Services.Limit;
using Microcharts;
using MvvmHelpers;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Validations;
using DorvoRix.Validations.Base;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DialogViewModel = DorvoRix.ViewModels.PopUps.DialogViewModel;

namespace Enrollment.ViewModels.SearchEntity
{
    /// <summary>
    /// OnPopped, from IPagePopped, removes the picture subscription so a later picker message
    /// cannot update this instance.
    /// </summary>
    public class CreateEntityViewModel : BaseViewModel, IPagePopped
    {
        private readonly INavigationService navigationService;
        private readonly IBralaVoService bralaVoService;
        /// <summary>
        /// Bytes of the picture chosen in the popup; null means no new avatar, so both save paths
        /// skip the upload. SaveAvatar sets it back to null when the upload yields no id.
        /// </summary>
        private byte[] newAvatarArray = null;
        private readonly ILimitService limitService;
        /// <summary>
        /// Guards every rebuild of CustomFieldsView.Children, so a clear and its refill happen as
        /// one step.
        /// </summary>
        private readonly object lockObject;
        private ImageUploadModel avatar;
        private EntityType entityType;

        private bool saving;

        public ImageUploadModel Avatar
        {
            get => avatar;
            set
            {
                // Null is ignored, so the placeholder or the picked image is never replaced by
                // nothing.
                if (value == null)
                    return;
                SetProperty(ref avatar, value);
            }
        }

        public EntityType EntityType
        {
            get => entityType;
            set
            {
                // Null or equal types return early; otherwise the entries would be cleared and
                // rebuilt, discarding values already typed in.
                if (value == null || value.Equals(entityType))
                    return;
                SetProperty(ref entityType, value);

                if (EntityType?.Description != null)
                {
                    Title = EntityType.Description;
                }

                if (EntityType?.CustomFields != null)
                {
                    // The sort runs in place on the type's own list, so the entries and the later
                    // consumable mapping see fields in the same order.
                    EntityType?.CustomFields.Sort(new CustomFieldComparer());
                    AddFields(EntityType.CustomFields);
                }
                else
                {
                    // A type without a custom-field list shows a single centered label instead of
                    // entries; Save then finds no DynamicEntry and validates only the name.
                    lock (lockObject)
                    {
                        CustomFieldsView.Children.Clear();
                        CustomFieldsView.Children.Add(
                            new Label
                            {
                                Text = Resources.Strings.noAttributes,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalTextAlignment = TextAlignment.Center,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            });
                    }

                }

                // Raised explicitly because only the children of the same StackLayout instance
                // changed, so the property setter never runs.
                OnPropertyChanged(nameof(CustomFieldsView));
            }
        }
        public bool Saving
        {
            get => saving;
            set => SetProperty(ref saving, value);
        }
        public StackLayout CustomFieldsView { get; set; }

        private ValidatableObject<string> name = new ValidatableObject<string>();
        public ValidatableObject<string> Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        /// <summary>
        /// Each read builds a new Command; the picker flow itself lives in SelectPictureAsync.
        /// </summary>
        public ICommand SelectPicture => new Command(async () => await SelectPictureAsync());

        /// <summary>
        /// Saving is true only while Save runs, and an early return from failed validation still
        /// resets it.
        /// </summary>
        public ICommand SaveCommand => new Command(async () =>
        {
            Saving = true;
            await Save();
            Saving = false;
        });

        public CreateEntityViewModel(
            IBralaVoService gatewayService,
            INavigationService navigationService,
            ILimitService limitService)
        {
            this.navigationService = navigationService;
            bralaVoService = gatewayService;
            this.limitService = limitService;

            lockObject = new object();

            // The title keeps this no-type text until an EntityType with a description is
            // assigned.
            Title = Resources.Strings.noType;
            // Placeholder image shown until a picture is chosen; it is not uploaded, because
            // newAvatarArray stays null.
            Avatar = new ImageUploadModel
            {
                Source = DorvoRix.Styles.ImageHelper.Instance()
                    .Get("image_not_found.jpg"),
                IsUploading = false
            };
            CustomFieldsView = new StackLayout();
            AddValidations();
        }

        private void AddValidations()
        {
            // Name must be non-empty; Save calls Name.Validate and checks IsValid before any
            // request is sent.
            name.Validations.Add(new IsNotNullOrEmptyRule<string> { });
        }

        /// <summary>
        /// Replaces all entries with one control per field from ToDynamicEntry, and fields that
        /// convert to null get no control. A null list leaves the layout empty, unlike the setter's
        /// label.
        /// </summary>
        private void AddFields(IEnumerable<CustomFieldMo> customFields)
        {
            lock (lockObject)
            {
                CustomFieldsView.Children.Clear();
                if (customFields == null)
                    return;
                customFields
                    .Select(field => field.ToDynamicEntry(false, true))
                    .Where(entry => entry != null)
                    .ForEach(CustomFieldsView.Children.Add);
            }
        }

        /// <summary>
        /// All checks run before any upload. Any stops at the first DynamicEntry whose Validate
        /// returns false, so later entries are not validated in that pass, and the name must also
        /// be valid.
        /// </summary>
        private async Task Save()
        {
            Name.Validate();
            if (CustomFieldsView.Children.Where(c => c is DynamicEntry).Any(d => !((DynamicEntry)d).Validate()) || !Name.IsValid)
                return;
           
            // Attachment entries save their files under the custom-field group concurrently, and
            // all must finish before field values are collected.
            await Task.WhenAll(CustomFieldsView.Children.Where(c => c is AttachmentEntry).Select(c => ((AttachmentEntry)c).Save(AttachmentGroup.CUSTOM_FIELD)));

            // The query is deferred; ToList in each branch runs it once. A LinkType other than
            // asset or consumable ends here with attachments saved but no entity created.
            var customFieldSaveMos = CustomFieldsView.Children
                .Where(c => c is DynamicEntry)
                .Select(e => ((DynamicEntry)e).ToCustomFieldSaveMo());

            if (EntityType.LinkType.Equals(LinkType.ASSET))
            {
                await SaveAsset(customFieldSaveMos.ToList());
            }
            else if (EntityType.LinkType.Equals(LinkType.CONSUMABLE))
            {
                await SaveConsumable(customFieldSaveMos.ToList());
            }
        }

        private async Task<long?> SaveAvatar()
        {
            long? uploadedId = null;

            // Returns a tuple of transport response and result; the id is read from the result's
            // uri.
            var response = await bralaVoService.PostAvatar(
            new AvatarMo
            {
                Data = newAvatarArray
            });

            if (response.Item1.Success && response.Item2 != null && !string.IsNullOrWhiteSpace(response.Item2.uri))
            {
                // The id is the last non-blank path segment, e.g. a uri ending in "/123/" splits
                // into segments whose last non-blank one is "123", giving 123. A non-numeric
                // segment leaves uploadedId null.
                if (long.TryParse(response.Item2.uri.Split('/', StringSplitOptions.None).LastOrDefault(x => !string.IsNullOrWhiteSpace(x)), out var result))
                {
                    uploadedId = result;
                }
            }
            else
            {
                // Switches to the main thread because the popup touches UI and this code may
                // resume on another thread after the await.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorUploadAvatar,
                        null, Resources.Strings.alertError)));
            }

            // Any null outcome, whether a failed response or an unparsable uri, clears the bytes
            // and shows a plain alert, so a failed response produces both the popup and this
            // alert.
            if (uploadedId == null)
            {
                newAvatarArray = null;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Could not upload avatar.", "OK");
            }

            return uploadedId;
        }

        private async Task SelectPictureAsync()
        {
            // Unsubscribing first keeps a single handler registered even when the picker is opened
            // repeatedly.
            MessagingCenter.Unsubscribe<TakePictureViewModel, Stream>(this, "SelectedPicture");
            MessagingCenter.Subscribe<TakePictureViewModel, Stream>(this, "SelectedPicture", async (takePictureViewModel, stream) =>
            {
                // The handler removes itself, so only the first picture sent after opening the
                // popup is taken.
                MessagingCenter.Unsubscribe<TakePictureViewModel, Stream>(this, "SelectedPicture");
                // A null stream leaves the current avatar untouched.
                if (stream == null)
                    return;
                Avatar.IsUploading = true;
             

                await using (MemoryStream memStream = new MemoryStream())
                {
                    stream.CopyTo(memStream);
                    // The bytes are kept for the later upload. The image source opens a fresh
                    // MemoryStream over them on each request, so the preview can be reloaded.
                    newAvatarArray = memStream.ToByteArray();
                    Avatar.Source = ImageSource.FromStream(() => new MemoryStream(newAvatarArray));
                    stream.Close();
                }

                Avatar.IsUploading = false;
            });
            await this.navigationService.ShowPopupAsync<TakePictureViewModel>();
        }

        /// <summary>
        /// Creates a unit in the asset category from the name, type id and collected custom fields.
        /// </summary>
        private async Task SaveAsset(List<CustomFieldSaveMo> customFieldSaveMos)
        {
                UnitCreateRequest request = new UnitCreateRequest
                {
                    Category = UnitCategory.ASSET,
                    Name = Name.Value,
                    EntityType = EntityType?.Id,
                    CustomFields = customFieldSaveMos
                };

                var response = default(BralaVoResponse);
                var uploadedUnit = default(long?);

                // All three avatar sizes get the same uploaded id. After a failed upload that id
                // is null, and the request is still sent.
                if (newAvatarArray != null)
                {
                    var uploadedId = await SaveAvatar();

                    request.AvatarLarge = uploadedId;
                    request.AvatarMedium = uploadedId;
                    request.AvatarSmall = uploadedId;
                }

                (response, uploadedUnit) = await bralaVoService.PostUnitCreate(request);

                // Success needs both the transport result and a returned unit id. Anything else
                // shows the generic error on the main thread.
                if (response.Success && uploadedUnit.HasValue)
                {
                    // A pending tag link on the entity type is pointed at the new unit and linked
                    // without tag info, so TryLink skips its tag-type checks.
                    if (entityType.TagLinkRequest != null)
                    {
                        entityType.TagLinkRequest.TargetId = uploadedUnit.Value;
                        await TryLink(entityType.TagLinkRequest, null);
                    }
                    else
                    {
                        // Without a pending link, the unit's link info is fetched. The success
                        // dialog then opens its info page with the current avatar image, keeping
                        // the last page on the back stack.
                        var (linkInfoResponse, unitLinkInfo) = await bralaVoService.GetUnitLinkInfo(uploadedUnit.Value);
                        if (linkInfoResponse.Success)
                        {
                            await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Resources.Strings.alertSucces, async () => await navigationService.NavigateToAsync<EntityInfoViewModel>(keepLastFromBackStack: true,
                                new EntityInfoDataModel { Unit = unitLinkInfo, Avatar = avatar.Source })));
                        }
                        else
                        {
                            await MainThread.InvokeOnMainThreadAsync(async () =>
                                await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorMessage,
                                    null, Resources.Strings.alertError)));
                        }
                    }
                }
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorMessage,
                            null, Resources.Strings.alertError)));
                }
        }

        /// <summary>
        /// Returns the value of the first identifier typed Mac or LINKED_TAG_DEV_EUI. It returns
        /// null when the info or its list is null or empty, or when nothing matches.
        /// </summary>
        private string GetDevuid(UnitLinkInfo unitLinkInfo)
        {
            if (unitLinkInfo != null && unitLinkInfo.Identifiers != null && unitLinkInfo.Identifiers.Count > 0)
            {
                return unitLinkInfo.Identifiers.FirstOrDefault(i => IdentifierType.Mac.Equals(i.Type) || IdentifierType.LINKED_TAG_DEV_EUI.Equals(i.Type))?.Value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// overrideLSoftimit is false on the first try and true only on the retry triggered by the
        /// limit service.
        /// </summary>
        private async Task SaveConsumable(List<CustomFieldSaveMo> customFieldSaveMos, bool overrideLSoftimit = false)
        {
            ConsumableUpdateRequest request = new ConsumableUpdateRequest
            {
                Description = Name.Value,
                EntityType = EntityType?.Id,
                CustomFields = customFieldSaveMos,
                overrideSoftLimit = overrideLSoftimit
            };


            BralaVoResponse saveResponse = null;
            ConsumableCreationResponse saveConsumableCreationResponse = null;
            // Unlike SaveAsset, the avatar ids are set only when the upload returned one.
            if (newAvatarArray != null)
            {
                var uploadedId = await SaveAvatar();

                if (uploadedId.HasValue)
                {
                    request.AvatarLarge = uploadedId;
                    request.AvatarMedium = uploadedId;
                    request.AvatarSmall = uploadedId;
                }
            }

            (saveResponse, saveConsumableCreationResponse) = await bralaVoService.PostConsumable(request);
            // Success has two levels: the transport response, then the creation result, whose
            // Reason goes to the limit service on rejection.
            if (saveResponse.Success)
            {
                if (saveConsumableCreationResponse.Success)
                {

                    // ConsumableId.Value throws if a successful creation carries no id. The avatar
                    // ids are copied from the request, so they are null when no picture was
                    // uploaded.
                    var consumable = new ConsumableMo
                    {
                        Id = saveConsumableCreationResponse.ConsumableId.Value,
                        Description = Name.Value,
                        AvatarSmall = request.AvatarSmall,
                        AvatarMedium = request.AvatarMedium,
                        AvatarLarge = request.AvatarLarge,
                        EntityType = EntityType?.Id,
                        EntityTypeDescription = EntityType?.Description
                    };

                    // The entity type's own CustomFieldMo objects receive the saved value with the
                    // matching definition id and are added directly, so the type's list is changed
                    // too. SingleOrDefault throws if two saved fields share a definition id, and a
                    // field with no match gets null.
                    if (EntityType?.CustomFields != null)
                    {
                        consumable.CustomFields = new List<CustomFieldMo>();
                        EntityType.CustomFields.Sort(new CustomFieldComparer());
                        EntityType.CustomFields
                            .ForEach(cf =>
                            {
                                cf.Value = customFieldSaveMos
                                .SingleOrDefault(field => field.CustomFieldDefinitionId == cf.DefinitionId)?.Value;
                                consumable.CustomFields
                                .Add(cf);
                            });
                    }

                    // Describes the new consumable as not yet linked; TryLink sets Linked to true
                    // after a successful consumable link.
                    var tagInfo = new TagScanResult
                    {
                        TagInfoResponse = new TagInfoResponse
                        {
                            Consumable = consumable,
                            LinkedItemType = LinkType.CONSUMABLE,
                            Linked = false
                        }
                    };

                    // The pending link targets the new consumable id and passes this result, so
                    // TryLink's tag-type checks can apply.
                    if (entityType.TagLinkRequest != null)
                    {
                        entityType.TagLinkRequest.TargetId = consumable.Id;
                        await TryLink(entityType.TagLinkRequest, tagInfo);
                    }
                    else
                    {
                        // Without a pending link, success opens the consumable details page
                        // without keeping the last page on the back stack.
                        await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Resources.Strings.alertSucces, async () => await navigationService.NavigateToAsync<DetailsConsumable.DetailsConsumableInfoViewModel>(keepLastFromBackStack: false, tagInfo)));
                    }

                }
                else
                {
                    // The callback reruns the whole save with the override flag. That includes
                    // uploading newAvatarArray again while it is still set, since a successful
                    // upload does not clear it.
                    await limitService.HandleResponseReason(saveConsumableCreationResponse.Reason, async () => await SaveConsumable(customFieldSaveMos, true));
                }
            }
            else
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                   await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorMessage,
                   null, Resources.Strings.alertError)));
            }
        }
        /// <summary>
        /// Checks run only when tag info is given. An A_TAG linked to an asset must not be
        /// activatable and inactive, an A_TRACK linked to an asset must not be inactive, and
        /// neither tag type may link to a consumable. Each refusal shows a warning and returns
        /// before posting, while other tag types skip the checks.
        /// </summary>
        private async Task TryLink(TagLinkRequest tagLinkRequest, TagScanResult tagInfo, bool overrideSoftLimit = false)
        {
            if (tagInfo != null && tagInfo.TagInfoResponse != null)
            {
                if (TagType.A_TAG.Equals(tagInfo.TagInfoResponse.TagType))
                {
                    if (LinkTargetType.ASSET.Equals(tagLinkRequest.TargetType))
                    {
                        if (tagInfo.TagInfoResponse.Activatable && !tagInfo.TagInfoResponse.Active)
                        {
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            Resources.Strings.errorLinkDeactivatedTag,
                            null, Resources.Strings.alertError));

                            return;
                        }
                    }
                    else if (LinkTargetType.CONSUMABLE.Equals(tagLinkRequest.TargetType))
                    {
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            Resources.Strings.errorLinkATagToConsumable,
                            null, Resources.Strings.alertError));

                        return;
                    }
                }
                else if (TagType.A_TRACK.Equals(tagInfo.TagInfoResponse.TagType))
                {
                    if (LinkTargetType.ASSET.Equals(tagLinkRequest.TargetType))
                    {
                        if (tagInfo.TagInfoResponse.IsNotActive())
                        {
                            await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            Resources.Strings.errorLinkDeactivatedTrack,
                            null, Resources.Strings.alertError));

                            return;
                        }
                    }
                    else if (LinkTargetType.CONSUMABLE.Equals(tagLinkRequest.TargetType))
                    {
                        await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(
                            Resources.Strings.errorLinkATrackToConsumable,
                            null, Resources.Strings.alertError));

                        return;
                    }
                }
            }

            // The flag is written on the request object itself, so the limit-service retry reposts
            // this same request with the override set.
            tagLinkRequest.OverrideSoftLimit = overrideSoftLimit;
            var (response, tagLinkResponse) = await bralaVoService.PostTagLink(tagLinkRequest);

            if (response.Success)
            {
                if (tagLinkResponse.Success)
                {
                    if (LinkTargetType.ASSET.Equals(tagLinkRequest.TargetType))
                    {
                        // Fresh unit link info is fetched to build the details parameter; if that
                        // fetch fails, no dialog is shown.
                        var (unitResponse, unit) = await bralaVoService.GetUnitLinkInfo(tagLinkRequest.TargetId);
                        if (unitResponse.Success)
                        {
                            // Active holds only for an A_TAG with a non-empty configuration.
                            // CanUpdateConfig holds only for an A_TRACK whose update flag is true,
                            // with null counting as false. Value is the GetDevuid identifier when
                            // a tag id exists, otherwise the first CODE identifier.
                            var assetInfo = new TagScanResult
                            {
                                TagInfoResponse = new TagInfoResponse
                                {
                                    Unit = unit,
                                    LinkedItemType = unit.Linked ? LinkType.ASSET : LinkType.NONE,
                                    Linked = unit.Linked,
                                    Activatable = TagType.A_TAG.Equals(unit.TagType),
                                    Active = TagType.A_TAG.Equals(unit.TagType) && !string.IsNullOrEmpty(unit.CurrentConfiguration),
                                    CanUpdateConfig = TagType.A_TRACK.Equals(unit.TagType) && (unit.TagConfigUpdateAvailable ?? false),
                                    CurrentBattery = unit.CurrentBattery,
                                    CurrentConfiguration = unit.CurrentConfiguration,
                                    TagId = unit.TagId,
                                    TagType = unit.TagType,
                                    CurrentConfigurationCrc = unit.CurrentConfigurationCrc,
                                    CurrentFirmwareVersion = unit.CurrentFirmwareVersion,
                                    TagIdentifier = unit.TagId != null ? GetDevuid(unit) : null,
                                    TargetConfigurationCrc = unit.TargetConfigurationCrc,
                                    TargetConfigurationDescription = unit.TargetConfigurationDescription,
                                    TargetFirmwareDescription = unit.TargetFirmwareDescription,
                                    TargetFirmwareVersion = unit.TargetFirmwareVersion
                                },
                                Value = unit.TagId != null ? GetDevuid(unit) : unit.Identifiers.FirstOrDefault(i => IdentifierType.CODE.Equals(i.Type))?.Value
                            };

                            await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Resources.Strings.alertSucces,
                                async () =>
                                {
                                    // Two back-stack entries are removed before the details page
                                    // opens, so back navigation from it does not return to them.
                                    await navigationService.RemoveLastFromBackStackAsync();
                                    await navigationService.RemoveLastFromBackStackAsync();
                                    await navigationService.NavigateToAsync<DetailsAsset.DetailsAssetInfoViewModel>(keepLastFromBackStack: false, parameter: assetInfo);
                                }));
                        }
                    }
                    else if (LinkTargetType.CONSUMABLE.Equals(tagLinkRequest.TargetType))
                    {
                        // No fresh info is fetched for consumables, so the locally built result
                        // passed in by SaveConsumable is marked linked before navigation.
                        tagInfo.TagInfoResponse.Linked = true;
                        await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Resources.Strings.alertSucces,
                            async () =>
                            {
                                await navigationService.RemoveLastFromBackStackAsync();
                                await navigationService.RemoveLastFromBackStackAsync();
                                await navigationService.NavigateToAsync<DetailsConsumable.DetailsConsumableInfoViewModel>(keepLastFromBackStack: false, parameter: tagInfo);
                            }));
                    }
                }
                else
                {
                    // The limit service decides from Reason whether to rerun the link with the
                    // override flag set.
                    await limitService.HandleResponseReason(tagLinkResponse.Reason, async () => await TryLink(tagLinkRequest, tagInfo, true));
                }
            }
            else
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorMessage,
                        null, Resources.Strings.alertError)));
            }
        }


        /// <summary>
        /// Cleans up a subscription left open when the picture popup never sent a stream.
        /// </summary>
        public void OnPopped()
        {
            MessagingCenter.Unsubscribe<TakePictureViewModel, Stream>(this, "SelectedPicture");
        }
    }
}
