/*
 * Holds one attachment slot of a dynamic form: it can load a stored attachment by id, replace it
 * with a camera picture or a picked file, open it, or clear it. Picking or clearing only changes
 * local state and fires the caller's selected or deleted callback. The service writes happen
 * later, when Save is called. Two fields link the commands to Save: deletedGuid holds the id that
 * was current at the first delete, and uploadedNewFile marks an attachment that was built on the
 * device.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Enrollment.Extensions;
using Enrollment.Resources;
using FFImageLoading;
using MvvmHelpers;
using DorvoRix.Interfaces;
using DorvoRix.Models;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Picture;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using DorvoRix.ViewModels.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Enrollment.CustomComponents.DynamicEntry
{
    public class AttachmentEntryViewModel : BaseViewModel
    {
        private readonly IBralaVoService bralaVoService;
        private readonly INavigationService navigationService;
        private readonly IPictureService pictureService;
        private readonly IFileHelper fileHelper;
        private readonly Action selectedCallBack;
        private readonly Action deletedCallBack;
        private AttachmentWithContentMo attachmentWithContentMo;
        private string deletedGuid;
        private bool uploadedNewFile;

        public AttachmentEntryViewModel(IBralaVoService bralaVoService, IPictureService pictureService,
            IFileHelper fileHelper, INavigationService navigationService, Action selectedCallBack, Action deletedCallBack)
        {
            this.bralaVoService = bralaVoService;
            this.fileHelper = fileHelper;
            this.selectedCallBack = selectedCallBack;
            this.deletedCallBack = deletedCallBack;
            this.pictureService = pictureService;
            this.navigationService = navigationService;
        }

        public AttachmentWithContentMo AttachmentWithContentMo
        {
            get { return attachmentWithContentMo; }
            set
            {
                // Guid is read from this object, so its change is raised too, which keeps bindings
                // on Guid current.
                SetProperty(ref attachmentWithContentMo, value);
                OnPropertyChanged(nameof(Guid));
            }
        }

        public ICommand DeleteCommand
        {
            // Each read of a command property builds a new Command instance.
            get { return new Command(DeleteAttachment); }
        }

        public ICommand TakePictureCommand
        {
            get { return new Command(async () => { await TakePicture(); }); }
        }

        public ICommand UploadCommand
        {
            get { return new Command(async () => { await UploadAttachment(); }); }
        }

        public ICommand DownloadCommand
        {
            get { return new Command(DownloadAttachment); }
        }

        public string Guid
        {
            get { return AttachmentWithContentMo?.Id; }
            // Setting Guid stores nothing itself; it starts GetAttachment, and the getter returns
            // the new id only after the load has finished.
            set
            {
                GetAttachment(value);
            }
        }

        /// <summary>
        /// Only the first delete records an id. If a user deletes, picks a new file and deletes
        /// again, deletedGuid still holds the first id for Save.
        /// </summary>
        private bool isFirstDelete = true;

        /// <summary>
        /// Being async void, callers such as the Guid setter go on without waiting for the load or
        /// its error popup.
        /// </summary>
        public async void GetAttachment(string guid)
        {
            // A null or empty id clears the slot without calling the service; the null check
            // avoids a needless change notification.
            if (string.IsNullOrEmpty(guid))
            {
                if (AttachmentWithContentMo != null)
                    AttachmentWithContentMo = null;
                return;
            }

            var (draverenResult, mo) = await bralaVoService.GetAttachment(guid);
            if (draverenResult.Success)
                AttachmentWithContentMo = mo;
            else
            {
                // On failure the current attachment stays as it was and a warning popup closes
                // itself after 2000 ms.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                    await navigationService.ShowPopupAsync<DialogViewModel>(
                        new WarningDialogConfigModel(Strings.errorMessage, title: Strings.alertError,
                            closeDialogAfter: 2000)));
            }
        }

        private void DeleteAttachment()
        {
            if (isFirstDelete)
            {
                // The recorded id is whatever is current. It may be null when the slot was empty,
                // and Save then skips the delete. It may also be an id generated by TakePicture or
                // UploadAttachment.
                deletedGuid = Guid;
            }

            isFirstDelete = false;
            AttachmentWithContentMo = null;
            deletedCallBack?.Invoke();
        }

        private async Task TakePicture()
        {
            var result = await pictureService.TakePictureAsync();
            if (result == null) return;
            // The id is generated on the device. Comment keeps the file name with its extension
            // until Save removes it, and the MIME type comes from the path's extension.
            AttachmentWithContentMo = new AttachmentWithContentMo()
            {
                Id = System.Guid.NewGuid().ToString(),
                Comment = Path.GetFileName(result.Path),
                Content = result.Stream.ToByteArray(),
                MimeType = Path.GetExtension(result.Path).ToAttachmentMimeType(),
                Timestamp = DateTime.Now
            };
            uploadedNewFile = true;
            selectedCallBack?.Invoke();
        }

        private async Task UploadAttachment()
        {
            var result = await Plugin.FilePicker.CrossFilePicker.Current.PickFile();
            if (result == null) return;
            // The whole file is read only to measure it. The limit is 10 * 1024 * 1024 =
            // 10,485,760 bytes, and the stored Content is taken from result.DataArray.
            var contentSize = await StreamToByteConverter.ReadFully(result.GetStream());
            if (contentSize.Length > 10 * 1024 * 1024)
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                    await navigationService.ShowPopupAsync<DialogViewModel>(
                        new WarningDialogConfigModel(Strings.fileSizeExeeded, title: Strings.alertError,
                            closeDialogAfter: 2000)));
                return;
            }

            AttachmentWithContentMo = new AttachmentWithContentMo()
            {
                Id = System.Guid.NewGuid().ToString(),
                Comment = result.FileName,
                Content = result.DataArray,
                MimeType = Path.GetExtension(result.FilePath).ToAttachmentMimeType(),
                Timestamp = DateTime.Now
            };
            uploadedNewFile = true;
            selectedCallBack?.Invoke();
        }

        private void DownloadAttachment()
        {
            // Reads AttachmentWithContentMo without a null check, so it expects the slot to hold
            // an attachment.
            fileHelper.OpenFile(AttachmentWithContentMo.Content, AttachmentWithContentMo.Comment,
                AttachmentWithContentMo.MimeType.ToExtensionString(true));
        }

        public async Task Save(AttachmentGroup attachmentGroup)
        {
            // A recorded delete is sent before any new upload.
            if (!string.IsNullOrEmpty(deletedGuid))
            {
                await bralaVoService.DeleteAttachment(deletedGuid);
            }

            // Attachments loaded through GetAttachment are not posted again; only ones picked on
            // the device are.
            if (uploadedNewFile && AttachmentWithContentMo != null)
            {
                AttachmentWithContentMo.Group = attachmentGroup;
                // For example, "photo.jpg" becomes "photo" before it is posted.
                AttachmentWithContentMo.Comment = Path.GetFileNameWithoutExtension(AttachmentWithContentMo.Comment);
                var (response, _) = await bralaVoService.PostAttachment(AttachmentWithContentMo);
                // Setting Guid here calls GetAttachment, which reloads the posted attachment from
                // the service.
                if (response.Success)
                    Guid = AttachmentWithContentMo.Id;
                else
                {
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                        await navigationService.ShowPopupAsync<DialogViewModel>(
                            new WarningDialogConfigModel(Strings.errorMessage, title: Strings.alertError,
                                closeDialogAfter: 2000)));
                }
            }
        }
    }
}
