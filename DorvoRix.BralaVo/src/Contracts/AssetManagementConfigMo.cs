/*
 * Settings object for asset handling that holds boolean switches, optional status ids and an
 * optional scan behaviour. It has no logic of its own, so every value is whatever the sender
 * filled in.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class AssetManagementConfigMo
    {
        public bool SourcePOD { get; set; }
        public bool TargetPOD { get; set; }
        public bool RequireScanBeforeAction { get; set; }
        /// <summary>
        /// The three default status ids are nullable, so null means no id was sent. The boolean
        /// switches simply read false when unset.
        /// </summary>
        public long? DefaultDamageStatus { get; set; }
        public long? DefaultInTransitStatus { get; set; }
        public long? DefaultInventoryNotFoundStatus { get; set; }
        public bool AllowDamageStatusOverride { get; set; }
        public bool AllowInTransitStatusOverride { get; set; }
        public bool AllowInventoryNotFoundStatusOverride { get; set; }
        public bool UpdateAssetLocationWhenScanAtCostStockLocation { get; set; }
        public bool UpdateAssetLocationWhenScanOutsideCostStockLocation { get; set; }
        public ScanBehaviourMo? UnexpectedCostStockLocationScanBehaviour { get; set; }
    }
}
