namespace DorvoRix.BralaVo.Contracts
{
    public class AssetInfoRequest
    {
        /// <summary>
        /// Raw identifier text; the two nullable filters below stay null unless the caller sets
        /// them.
        /// </summary>
        public string Identifier { get; set; }

        //The type of the scan
        public AssetInfoScanType ScanType { get; set; }

        //Only search in assetUnits ?

        public bool OnlyAssetUnits { get; set; }

        /// <summary>
        /// The CostStockLocation of the Current User
        /// </summary>
        public long? CostStockLocationFilter { get; set; }

        /// <summary>
        /// The ScheduleId of the Current User
        /// </summary>
        public long? ScheduleId { get; set; }

        //The IdentifierType of the device identified
        public TagIdentifierType IdentifierType { get; set; }
    }
}
