using MvvmHelpers;
using Xamarin.Forms;

namespace Enrollment.Models
{
    /// <summary>
    /// The picture shown on the create and edit pages, and whether it is being uploaded.
    /// </summary>
    public class ImageUploadModel : ObservableObject
    {
        private ImageSource source;
        private bool isUploading;

        public ImageSource Source
        {
            get => source;
            set => SetProperty(ref source, value);
        }

        public bool IsUploading
        {
            get => isUploading;
            set => SetProperty(ref isUploading, value);
        }
    }
}
