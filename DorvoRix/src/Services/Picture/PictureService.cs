/*
 * Both public methods initialise the media plugin and return null when the device lacks the needed
 * capability. Otherwise they ask the plugin for a medium-size photo at compression quality 80.
 * Both then pass the result through ToPictureResult, which turns the returned file into a path and
 * an open stream.
 */
using System.Threading.Tasks;
using DorvoRix.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace DorvoRix.Services.Picture
{
    /// <summary>
    /// Takes a photo with the camera or picks one from the gallery (Plugin.Media). Null when the
    /// device can't, or the user cancels.
    /// </summary>
    public class PictureService : IPictureService
    {
        public async Task<PictureResult> TakePictureAsync()
        {
            // Awaited before the capability flags below are read, so the flags describe an
            // initialised plugin.
            await CrossMedia.Current.Initialize();

            // Taking a photo needs both a camera and support for the capture call; if either is
            // missing, the call returns null before any capture is attempted.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                return null;
            }

            MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 80
            });

            return ToPictureResult(file);
        }

        public async Task<PictureResult> SelectPictureAsync()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return null;
            }

            MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium,
                CompressionQuality = 80
            });

            return ToPictureResult(file);
        }

        /// <summary>
        /// Returns null for a null file. Otherwise it opens a stream with GetStream and hands it to
        /// the caller; nothing here closes it.
        /// </summary>
        private static PictureResult ToPictureResult(MediaFile file)
        {
            if (file == null)
            {
                return null;
            }

            return new PictureResult
            {
                Path = file.Path,
                Stream = file.GetStream()
            };
        }
    }
}
