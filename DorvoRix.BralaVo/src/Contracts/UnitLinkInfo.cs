using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Unit link info.
    /// </summary>
    public class UnitLinkInfo: UnitMo
    {
        /// <summary>
        /// Flag indicating whether the unit is linked to an active tag or not.
        /// </summary>
        public bool Linked { get; set; }

        /// <summary>
        /// For tag owners: whether the tag configuration also includes an update.
        /// </summary>
        public bool? TagConfigUpdateAvailable { get; set; }

        /// <summary>
        /// Identifier of the currently send to the unit.
        /// </summary>
        public long? TagId { get; set; }

        /// <summary>
        /// Current battery level of the tag.
        /// </summary>
        public string CurrentBattery { get; set; }

        /// <summary>
        /// The type of tag.
        /// </summary>
        public TagType TagType { get; set; }

        /// <summary>
        /// Current configuration of the tag.
        /// </summary>
        public string CurrentConfiguration { get; set; }

        /// <summary>
        /// Current configuration crc value, e.g. configuration version to work.
        /// </summary>
        public int? CurrentConfigurationCrc { get; set; }

        /// <summary>
        /// Target configuration crc, e.g. configuration version where the tag should work on.
        /// </summary>
        public int? TargetConfigurationCrc { get; set; }

        /// <summary>
        /// Description of the target configuration.
        /// </summary>
        public string TargetConfigurationDescription { get; set; }

        /// <summary>
        /// Current firmware version, e.g. the firmware version where the tag is working on.
        /// </summary>
        public int? CurrentFirmwareVersion { get; set; }

        /// <summary>
        /// Target firmware version, e.g. the fimware version where the tag should work on.
        /// </summary>
        public int? TargetFirmwareVersion { get; set; }

        /// <summary>
        /// Target firmware version description.
        /// </summary>
        public string TargetFirmwareDescription { get; set; }

        /// <summary>
        /// Flag indicating whether an error should be shown or not.
        /// </summary>
        public bool ShowError { get; set; }

        /// <summary>
        /// Flag indicating whether the user should see additional options regarding this tag
        /// that indicate whether a different asset should be chosen for tag transfer
        /// </summary>
        public bool ErrorOptionTransfer { get; set; }
    }
}
