/*
 * Adds display fields to a found tag; only AssetName and AssetStatusColor raise PropertyChanged,
 * so a bound list row updates when they are filled in later.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DorvoRix.Models;

namespace Enrollment.Models
{
    /// <summary>
    /// A tag found by the BLE search, with the asset the server names for it.
    /// </summary>
    public class BleScanResult : ScanResult, INotifyPropertyChanged
    {
        private string assetName;
        private string assetStatusColor;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// These plain properties raise no change notice, so they should be set before the object
        /// is bound.
        /// </summary>
        public bool IsIxdalin { get; set; }

        public string BareToolNumber { get; set; }

        public string SerialNumber { get; set; }

        public string AssetName
        {
            get => assetName;
            set
            {
                assetName = value;
                OnPropertyChanged();
            }
        }

        public string AssetStatusColor
        {
            get => assetStatusColor;
            set
            {
                assetStatusColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the setters need not pass it.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
