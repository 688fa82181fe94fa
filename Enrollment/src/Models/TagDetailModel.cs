/*
 * Holds display state for the details pages. Each settable property raises PropertyChanged through
 * ObservableObject.SetProperty only when its value changes, and none of them is derived from
 * another here, so whoever fills this model must keep related flags consistent. The icon names and
 * IsIos are read-only and raise no notices.
 */
using MvvmHelpers;
using Xamarin.Forms;

namespace Enrollment.Models
{
    /// <summary>
    /// What the asset and tag details pages show of the scanned tag and which of their buttons are on.
    /// </summary>
    public class TagDetailModel : ObservableObject
    {
        /// <summary>
        /// Each backing field belongs to exactly one property and is written only through
        /// SetProperty, so assigning a field directly would skip the change notice.
        /// </summary>
        private ImageSource avatar;
        private string entityTypeName;
        private string tagName;
        private bool isLinked;
        private bool isUnlinkedConsumable;
        private bool avatarVisible;
        private bool linkIconVisible;
        private bool unlinkIconVisible;
        private bool activateButtonVisible;
        private bool deactivateButtonVisible;
        private bool consumableInfoVisible;
        private bool linkEntityVisible;
        private bool linkConsumableVisible;
        private bool moreInfoVisible;
        private bool canUpdateConfig;
        private bool canSetBattery;
        private string currentBattery;
        private string currentConfiguration;
        private string errorMessage;

        public ImageSource Avatar
        {
            get => avatar;
            set => SetProperty(ref avatar, value);
        }

        public string EntityTypeName
        {
            get => entityTypeName;
            set => SetProperty(ref entityTypeName, value);
        }

        public string TagName
        {
            get => tagName;
            set => SetProperty(ref tagName, value);
        }

        /// <summary>
        /// IsLinked is stored independently of the link and unlink icon flags, and setting it does
        /// not change them.
        /// </summary>
        public bool IsLinked
        {
            get => isLinked;
            set => SetProperty(ref isLinked, value);
        }

        public bool IsUnlinkedConsumable
        {
            get => isUnlinkedConsumable;
            set => SetProperty(ref isUnlinkedConsumable, value);
        }

        /// <summary>
        /// Each visibility flag is set on its own, so showing the link icon does not hide the
        /// unlink icon, and the same holds for the activate and deactivate buttons.
        /// </summary>
        public bool AvatarVisible
        {
            get => avatarVisible;
            set => SetProperty(ref avatarVisible, value);
        }

        public bool LinkIconVisible
        {
            get => linkIconVisible;
            set => SetProperty(ref linkIconVisible, value);
        }

        public bool UnlinkIconVisible
        {
            get => unlinkIconVisible;
            set => SetProperty(ref unlinkIconVisible, value);
        }

        public bool ActivateButtonVisible
        {
            get => activateButtonVisible;
            set => SetProperty(ref activateButtonVisible, value);
        }

        public bool DeactivateButtonVisible
        {
            get => deactivateButtonVisible;
            set => SetProperty(ref deactivateButtonVisible, value);
        }

        public bool ConsumableInfoVisible
        {
            get => consumableInfoVisible;
            set => SetProperty(ref consumableInfoVisible, value);
        }

        public bool LinkEntityVisible
        {
            get => linkEntityVisible;
            set => SetProperty(ref linkEntityVisible, value);
        }

        public bool LinkConsumableVisible
        {
            get => linkConsumableVisible;
            set => SetProperty(ref linkConsumableVisible, value);
        }

        public bool MoreInfoVisible
        {
            get => moreInfoVisible;
            set => SetProperty(ref moreInfoVisible, value);
        }

        /// <summary>
        /// Both capability flags start false, so the related actions stay off until the caller
        /// turns them on.
        /// </summary>
        public bool CanUpdateConfig
        {
            get => canUpdateConfig;
            set => SetProperty(ref canUpdateConfig, value);
        }

        public bool CanSetBattery
        {
            get => canSetBattery;
            set => SetProperty(ref canSetBattery, value);
        }

        /// <summary>
        /// Battery and configuration are kept as ready-to-show text, so any formatting happens
        /// before they are assigned.
        /// </summary>
        public string CurrentBattery
        {
            get => currentBattery;
            set => SetProperty(ref currentBattery, value);
        }

        public string CurrentConfiguration
        {
            get => currentConfiguration;
            set => SetProperty(ref currentConfiguration, value);
        }

        /// <summary>
        /// The model does not clear this message on its own, so it keeps showing until it is set to
        /// null or empty.
        /// </summary>
        public string ErrorMessage
        {
            get => errorMessage;
            set => SetProperty(ref errorMessage, value);
        }

        /// <summary>
        /// These icon names are constants and never change, so they raise no change notice.
        /// </summary>
        public string TagIcon => "connected.svg";

        public string BatteryIcon => "battery.svg";

        public string ConfigurationIcon => "configure.svg";

        /// <summary>
        /// IsIos is read from Device.RuntimePlatform each time it is accessed, and no change notice
        /// is ever raised for it.
        /// </summary>
        public bool IsIos => Device.RuntimePlatform == Device.iOS;
    }
}
