/*
 * Everything returned about a scanned tag: type, id and identifier, link and activation state, the
 * linked item as a unit, consumable or stock keeping unit, battery, current and target
 * configuration and firmware, and error display flags.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TagInfoResponse
    {
        public TagType TagType { get; set; }
        public long? TagId { get; set; }
        public string TagIdentifier { get; set; }
        public bool Linked { get; set; }
        public bool Active { get; set; }
        public bool Activatable { get; set; }
        public bool CanUpdateConfig { get; set; }
        public LinkType LinkedItemType { get; set; }
        public UnitMo Unit { get; set; }
        public ConsumableMo Consumable { get; set; }
        public StockKeepingUnitMo Sku { get; set; }
        public string CurrentBattery { get; set; }
        public string CurrentConfiguration { get; set; }
        /// <summary>
        /// Current and target CRCs and firmware versions are each nullable, so any comparison
        /// between them must handle a missing side.
        /// </summary>
        public int? CurrentConfigurationCrc { get; set; }
        public int? TargetConfigurationCrc { get; set; }
        public string TargetConfigurationDescription { get; set; }
        public int? CurrentFirmwareVersion { get; set; }
        public int? TargetFirmwareVersion { get; set; }
        public string TargetFirmwareDescription { get; set; }
        public bool ShowError { get; set; }
        public bool ErrorOptionTransfer { get; set; }
    }
}
