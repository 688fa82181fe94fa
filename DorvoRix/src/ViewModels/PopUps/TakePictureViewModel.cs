using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using DorvoRix.Models;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Picture;
using MvvmHelpers;
using Xamarin.Forms;

namespace DorvoRix.ViewModels.PopUps
{
    /// <summary>
    /// The view model of TakePictureView: take a picture or pick one, then close and send its
    /// content as "SelectedPicture" (a Stream) to whoever subscribed.
    /// </summary>
    public class TakePictureViewModel : BaseViewModel
    {
        private readonly INavigationService navigationService;
        private readonly IPictureService pictureService;

        public TakePictureViewModel(INavigationService navigationService, IPictureService pictureService)
        {
            this.navigationService = navigationService;
            this.pictureService = pictureService;
        }

        public ICommand TakePictureCommand => new Command(async () => await SendPicture(pictureService.TakePictureAsync()));

        public ICommand SelectPictureCommand => new Command(async () => await SendPicture(pictureService.SelectPictureAsync()));

        public ICommand CancelCommand => new Command(async () => await navigationService.ClosePopupsAsync());

        /// <summary>
        /// Nothing is sent when no picture came back (cancelled or no camera).
        /// </summary>
        private async Task SendPicture(Task<PictureResult> pictureTask)
        {
            var picture = await pictureTask;
            await navigationService.ClosePopupsAsync();

            Stream stream = picture?.Stream;
            if (stream == null && !string.IsNullOrEmpty(picture?.Path) && File.Exists(picture.Path))
            {
                stream = File.OpenRead(picture.Path);
            }

            if (stream != null)
            {
                MessagingCenter.Send(this, "SelectedPicture", stream);
            }
        }
    }
}
