/*
 * Holds one person for the Time screens, mixing plain data that is filled in once with bindable
 * state that the lists watch. The ids, name parts, PIN, period, time added, driver flags and
 * project are auto-properties that raise no change notification, so a view bound to them keeps the
 * value it read when it bound. Name, driver and selection flags, checkbox visibility, status, its
 * duration text and the avatar go through ObservableObject.SetProperty, which raises
 * PropertyChanged only when the new value differs from the stored one. HasAvatar has no field of
 * its own and is derived from AvatarByte.
 */
using System;
using MvvmHelpers;
using Xamarin.Forms;

namespace Time.Models
{
    /// <summary>
    /// A person as the screens show it: a team member, a driver or passenger, or a search result.
    /// The properties the lists bind to raise change notifications.
    /// </summary>
    public class PersonModel : ObservableObject
    {
        public long? PersonId { get; set; }
        public long? DatabaseId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PinCode { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? Stop { get; set; }
        public DateTime TimeAdded { get; set; }
        public bool NeverDriver { get; set; }
        public bool CanBeDriver { get; set; }
        public bool PassengerBadge { get; set; }
        public string Project { get; set; }

        private string name;
        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        private bool isDriver;
        public bool IsDriver
        {
            get => isDriver;
            set => SetProperty(ref isDriver, value);
        }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        /// <summary>
        /// A new person shows its checkbox until a caller sets this to false.
        /// </summary>
        private bool showCheckBox = true;
        public bool ShowCheckBox
        {
            get => showCheckBox;
            set => SetProperty(ref showCheckBox, value);
        }

        private StatusModel status;
        public StatusModel Status
        {
            get => status;
            set => SetProperty(ref status, value);
        }

        private string statusDuration;
        public string StatusDuration
        {
            get => statusDuration;
            set => SetProperty(ref statusDuration, value);
        }

        /// <summary>
        /// The image that rows show is kept apart from AvatarByte: setting it changes neither
        /// AvatarByte nor HasAvatar.
        /// </summary>
        private ImageSource avatar;
        public ImageSource Avatar
        {
            get => avatar;
            set => SetProperty(ref avatar, value);
        }

        private byte[] avatarByte;
        public byte[] AvatarByte
        {
            get => avatarByte;
            // HasAvatar is computed, so this setter raises its change as well. A byte[] is
            // compared by reference, so a new array with the same bytes still raises both
            // notifications, while assigning the same instance again raises none.
            set => SetProperty(ref avatarByte, value, onChanged: () => OnPropertyChanged(nameof(HasAvatar)));
        }

        /// <summary>
        /// True when picture bytes are known for this person.
        /// </summary>
        public bool HasAvatar => AvatarByte != null;
    }
}
