namespace Enrollment.Models.BLE
{
    /// <summary>
    /// Opens a configuration update for a scanned tag, optionally with the configuration the
    /// server has set as its target.
    /// </summary>
    public class ConfigUpdateModel
    {
        public TagScanResult ScanResult { get; set; }

        public bool PredefinedConfig { get; set; }

        public int? PredifinedSettings { get; set; }

        public string PredifinedSettingsName { get; set; }

        public int? PredifinedFirmware { get; set; }

        public string PredifinedFirmwareName { get; set; }
    }
}
