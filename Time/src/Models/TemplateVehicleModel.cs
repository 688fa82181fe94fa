using MvvmHelpers;
using Xamarin.Forms;

namespace Time.Models
{
    /// <summary>
    /// A vehicle (unit) as a list row; the avatar arrives after the row is shown.
    /// </summary>
    public class TemplateVehicleModel : ObservableObject
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public bool? TimeClock { get; set; }
        public byte[] AvatarBytes { get; set; }

        private ImageSource avatar;
        public ImageSource Avatar
        {
            get => avatar;
            set => SetProperty(ref avatar, value);
        }

        private bool hasAvatar;
        public bool HasAvatar
        {
            get => hasAvatar;
            set => SetProperty(ref hasAvatar, value);
        }
    }
}
