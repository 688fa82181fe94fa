/*
 * Lets the user edit the custom fields and avatar of an entity that holds either a unit or a
 * consumable. Assigning a new EntityInfo runs Init, which fills AttributesStackLayout with entry
 * controls built from the sorted custom fields, or with a "no attributes" label. SelectPicture
 * opens a picture popup and receives the chosen image through MessagingCenter, keeping its bytes
 * in newAvatarArray and showing them as a preview. Save validates the entries, saves attachments,
 * uploads any pending avatar first, sends the field values, reloads the entity and then rearranges
 * the navigation back stack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.CustomComponents.DynamicEntry;
using Enrollment.Extensions;
using Enrollment.Models;
using Enrollment.Utils.Comparer;
using Enrollment.ViewModels.DetailsAsset;
using Enrollment.ViewModels.DetailsConsumable;
using FFImageLoading;
using MvvmHelpers;
using DorvoRix.Services.Navigation;
using DorvoRix.Styles;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Enrollment.ViewModels.SearchEntity
{
    public class EditEntityInfoViewModel : BaseViewModel
    {
        private readonly INavigationService navigationService;
        private readonly IBralaVoService bralaVoService;

        /// <summary>
        /// Guards the clear-and-refill of AttributesStackLayout children in the Init branches that
        /// have custom fields.
        /// </summary>
        private readonly object lockObject;
        /// <summary>
        /// Bytes of a picture chosen but not yet uploaded; null means the avatar is unchanged.
        /// SelectPictureAsync sets it, and Save clears it only when the upload fails.
        /// </summary>
        private byte[] newAvatarArray;

        /// <summary>
        /// Starts true, so the view shows loading until the first Init completes.
        /// </summary>
        private bool loading = true;
        public bool Loading
        {
            get => loading;
            set
            {
                SetProperty(ref loading, value);
            }
        }

        private ImageUploadModel avatar;
        public ImageUploadModel Avatar
        {
            get => avatar;
            set
            {
                // Null is ignored, so Avatar stays non-null after the constructor; Init, Save and
                // the picture handler set its members without checking.
                if (value == null)
                    return;

                SetProperty(ref avatar, value);
            }
        }

        private string entityTypeName;
        public string EntityTypeName
        {
            get => entityTypeName;
            set
            {
                SetProperty(ref entityTypeName, value);
            }
        }

        private EntityInfoDataModel entityInfo;
        public EntityInfoDataModel EntityInfo
        {
            get => entityInfo;
            set
            {
                // Init runs only for a non-null value that differs from the current one. Save
                // replaces EntityInfo.Unit or Consumable in place, which does not pass through
                // this setter and so does not rebuild the layout.
                if (value == null || value.Equals(entityInfo))
                    return;

                SetProperty(ref entityInfo, value);
                // Init is async void: the setter returns without waiting for it, and its
                // exceptions cannot reach the caller.
                Init();
            }
        }

        /// <summary>
        /// Save reads the entry controls back from this layout's children, so the same instances
        /// Init adds are the ones validated and saved.
        /// </summary>
        public StackLayout AttributesStackLayout { get; set; }

        public ICommand SaveCommand
        {
            get
            {
                return new Command(async () => 
                {
                    await Save();
                });
            }
        }

        public ICommand SelectPicture
        {
            get
            {
                return new Command(async () =>
                {
                    await SelectPictureAsync();
                });
            }
        }

        public EditEntityInfoViewModel(INavigationService navigationService, IBralaVoService bralaVoService)
        {
            this.navigationService = navigationService;
            this.bralaVoService = bralaVoService;
            AttributesStackLayout = new StackLayout();
            // Placeholder image shown until Init copies the entity's own avatar; it stays if the
            // entity has none.
            Avatar = new ImageUploadModel
            {
                Source = ImageHelper.Instance().Get("image_not_found.jpg"),
                IsUploading = false
            };
            lockObject = new object();
        }

        private async void Init()
        {
            Loading = true;

            if (EntityInfo?.Avatar != null)
            {
                Avatar.Source = entityInfo.Avatar;
            }

            // The unit is checked before the consumable, so an entity that has both is edited as a
            // unit.
            if (EntityInfo?.Unit != null)
            {
                Title = EntityInfo.Unit.Name;
                EntityTypeName = EntityInfo.Unit.EntityTypeDescription;
                if (EntityInfo.Unit.CustomFields != null)
                {
                    lock (lockObject)
                    {
                        AttributesStackLayout.Children.Clear();
                        // Sorting reorders the model's own list in place, so the new order remains
                        // in EntityInfo after Init.
                        EntityInfo.Unit.CustomFields.Sort(new CustomFieldComparer());
                        // Fields whose conversion returns null get no control.
                        EntityInfo.Unit.CustomFields.Select(field => field.ToDynamicEntry()).Where(field => field != null).ForEach(AttributesStackLayout.Children.Add);
                    }
                }
                else
                {
                    // Earlier children are cleared before this label is added.
                    AttributesStackLayout.Children.Clear();
                    AttributesStackLayout.Children.Add(new Label
                    {
                        Text = Resources.Strings.noAttributes,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    });
                }
                // In the unit branch this is raised both after adding entries and after adding the
                // label; the consumable branch raises it only when fields exist.
                OnPropertyChanged(nameof(AttributesStackLayout));
            }
            else if (EntityInfo?.Consumable != null)
            {
                Title = EntityInfo.Consumable.Description;
                EntityTypeName = EntityInfo.Consumable.EntityTypeDescription;
                if (EntityInfo.Consumable.CustomFields != null)
                {
                    lock (lockObject)
                    {
                        AttributesStackLayout.Children.Clear();
                        EntityInfo.Consumable.CustomFields.Sort(new CustomFieldComparer());
                        // Null fields are filtered before conversion, and null results of
                        // ToDynamicEntry after it.
                        EntityInfo.Consumable.CustomFields.Where(field => field != null).Select(field => field.ToDynamicEntry()).Where(entry => entry != null).ForEach(AttributesStackLayout.Children.Add);
                    }
                    OnPropertyChanged(nameof(AttributesStackLayout));
                }
                else
                {
                    AttributesStackLayout.Children.Clear();
                    AttributesStackLayout.Children.Add(new Label
                    {
                        Text = Resources.Strings.noAttributes,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    });
                }
            }
            else
            {
                // Reached when EntityInfo is null or has neither a unit nor a consumable; the
                // layout keeps whatever children it had, and Loading is still reset below.
                await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorLoadingData, null, Resources.Strings.alertError));
            }

            Loading = false;
        }

        private async Task Save()
        {
            // One failed validation stops the whole save before any request is sent.
            if (AttributesStackLayout.Children.Where(c => c is DynamicEntry).Any(d => !((DynamicEntry)d).Validate()))
                return;

            // Attachment entries are saved together, and all must finish before the field values
            // are collected.
            await Task.WhenAll(AttributesStackLayout.Children.Where(c => c is AttachmentEntry).Select(c => ((AttachmentEntry)c).Save(default)));
            // This query is lazy; it runs at ToList inside Asset or Consumable, so the values are
            // read after the avatar upload.
            var customFieldSaveMos = AttributesStackLayout.Children.Where(c => c is DynamicEntry).Select(e => ((DynamicEntry)e).ToCustomFieldSaveMo());
            bool success = false;

            // Stays null when no new picture was chosen, which leaves the request's avatar fields
            // unset.
            long? uploadedAvatarId = default;
            if (newAvatarArray != null)
            {
                uploadedAvatarId = await SaveAvatar();
                // On a failed upload the pending bytes are dropped, the preview reverts to the
                // stored avatar, and no field values are sent.
                if (uploadedAvatarId == null)
                {
                    newAvatarArray = null;
                    Avatar.Source = EntityInfo.Avatar;
                    await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorUploadAvatar, null, Resources.Strings.alertError));
                    return;
                }
            }

            // If neither branch runs, success stays false and the save error dialog is shown.
            if (EntityInfo.Unit != null)
            {
                success = await Asset(EntityInfo.Unit, uploadedAvatarId);
            }
            else if (EntityInfo.Consumable != null)
            {
                success = await Consumable(EntityInfo.Consumable, uploadedAvatarId);
            }


            if (success)
            {
                // Example: with a back stack of details page, EntityInfo page, this page, both
                // earlier pages are removed and the success dialog's callback opens a new
                // EntityInfo page with the updated EntityInfo. Any other previous page is simply
                // returned to.
                var previousViewModelType = navigationService.PreviousPageViewModel.GetType();
                if (previousViewModelType.Equals(typeof(EntityInfoViewModel)))
                {
                    await navigationService.RemoveLastFromBackStackAsync(previousViewModelType);
                    previousViewModelType = navigationService.PreviousPageViewModel.GetType();
                    if (previousViewModelType.Equals(typeof(DetailsConsumableInfoViewModel))
                        || previousViewModelType.Equals(typeof(DetailsAssetInfoViewModel))
                        || previousViewModelType.Equals(typeof(EntityDetailViewModel)))
                    {
                        await navigationService.RemoveLastFromBackStackAsync(previousViewModelType);
                    }
                    await navigationService.ShowPopupAsync<DialogViewModel>(new SuccessDialogConfigModel(Resources.Strings.alertSucces, async () =>
                    {
                        await navigationService.NavigateToAsync<EntityInfoViewModel>(false, EntityInfo);
                    }, "", false, 2000));
                }
                else
                {
                    await navigationService.GoBack();
                }
            }
            else
            {
                await navigationService.ShowPopupAsync<DialogViewModel>(new WarningDialogConfigModel(Resources.Strings.errorSave, null, Resources.Strings.alertError));
            }

            // Local functions share customFieldSaveMos and EntityInfo with Save; each returns
            // false rather than throwing, so Save shows one error dialog for every failure.
            async Task<bool> Consumable(ConsumableMo consumable, long? avatarId)
            {
                try
                {
                    var updateRequest = new ConsumableUpdateRequest
                    {
                        Description = consumable.Description,
                        Code = consumable.Code,
                        Cost = consumable.Cost,
                        EntityType = consumable.EntityType,
                        CustomFields = customFieldSaveMos.ToList()
                    };
                    // The one uploaded id is used for all three avatar sizes.
                    if (avatarId.HasValue)
                    {
                        updateRequest.AvatarLarge = avatarId;
                        updateRequest.AvatarMedium = avatarId;
                        updateRequest.AvatarSmall = avatarId;
                    }
                    var response = await bralaVoService.PutConsumable(consumable.Id, updateRequest);
                    if (!response.Success)
                        return false;

                    // A failed reload is ignored: the update already succeeded, so true is
                    // returned and EntityInfo keeps the old consumable.
                    var (resultResponse, resultConsumable) = await bralaVoService.GetConsumableById(consumable.Id);
                    if (resultResponse.Success)
                    {
                        EntityInfo.Consumable = resultConsumable;
                    }

                    return true;
                }
                catch (Exception )
                {
                    // Exceptions from building the request, the update or the reload all count as
                    // a failed save.
                    return false;
                }
            }

            async Task<bool> Asset(UnitMo asset, long? avatarId)
            {
                try
                {
                    // The unit id is both the request's UnitId and the route argument of
                    // PostAssetSave.
                    var updateRequest = new AssetSaveRequest
                    {
                        Name = asset.Name,
                        UnitId = asset.Id,
                        CustomFields = customFieldSaveMos.ToList()
                    };
                    if (avatarId.HasValue)
                    {
                        updateRequest.AvatarLarge = avatarId;
                        updateRequest.AvatarMedium = avatarId;
                        updateRequest.AvatarSmall = avatarId;
                    }
                    var response = await bralaVoService.PostAssetSave(asset.Id, updateRequest);
                    if (!response.Success)
                        return false;

                    // As with consumables, only a successful reload replaces EntityInfo.Unit; a
                    // failed reload still returns true.
                    var (resultResponse, resultAsset) = await bralaVoService.GetUnitById(asset.Id);
                    if (resultResponse.Success)
                    {
                        EntityInfo.Unit = resultAsset;
                    }

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the new avatar's id, or null when the upload fails or its returned uri has no
        /// numeric last segment.
        /// </summary>
        private async Task<long?> SaveAvatar()
        {
            long? uploadedId = default;
            (BralaVoResponse response, UriMo uri) = await bralaVoService.PostAvatar(new AvatarMo
            {
                Data = newAvatarArray
            });

            if (response.Success && uri != null && !string.IsNullOrWhiteSpace(uri.uri))
            {
                // The id is the last non-blank path segment. Example: "/avatars/42/" splits into
                // "", "avatars", "42", "", giving 42; "/avatars/x" fails to parse and returns
                // null.
                if (long.TryParse(uri.uri.Split('/').LastOrDefault(x => !string.IsNullOrWhiteSpace(x)), out var id))
                {
                    uploadedId = id;
                    // The stream factory reads newAvatarArray each time the image asks for data,
                    // not when this line runs.
                    entityInfo.Avatar = ImageSource.FromStream(() => new MemoryStream(newAvatarArray));
                }
            }

            return uploadedId;
        }

        private async Task SelectPictureAsync()
        {
            // Removing any earlier handler first means repeated taps register only one; the
            // handler also removes itself, so only the first picture sent after opening the popup
            // is taken.
            MessagingCenter.Unsubscribe<TakePictureViewModel, Stream>(this, "SelectedPicture");
            MessagingCenter.Subscribe<TakePictureViewModel, Stream>(this, "SelectedPicture", async(takePictureViewModel, stream) =>
            {
                MessagingCenter.Unsubscribe<TakePictureViewModel, Stream>(this, "SelectedPicture");
                // A null stream leaves both the preview and any earlier pending bytes unchanged.
                if (stream == null)
                    return;

                Avatar.IsUploading = true;
                // The picture is copied into memory so the bytes outlive the incoming stream,
                // which is closed once copied.
                await using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    // Only the preview changes here; the bytes reach the server when Save calls
                    // SaveAvatar.
                    newAvatarArray = ms.ToByteArray();
                    Avatar.Source = ImageSource.FromStream(() => new MemoryStream(newAvatarArray));
                    stream.Close();
                }
                Avatar.IsUploading = false;
            });
            // The popup opens only after the subscription exists, so a picture sent from it cannot
            // arrive before the handler is registered.
            await navigationService.ShowPopupAsync<TakePictureViewModel>();
        }
    }
}
