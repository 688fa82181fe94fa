/*
 * Groups nested objects for a unit, cost stock location, consumable, stock keeping unit, tag
 * device and IxdalinToolMo. With them come the scanner's id and names and several flags;
 * TransferAllowed is nullable, so it can be left unset.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class AssetInfoResponse
    {
        public UnitMo Unit { get; set; }
        public CostStockLocationMo CostStockLocation { get; set; }
        public ConsumableMo Consumable { get; set; }
        public StockKeepingUnitMo StockKeepingUnit { get; set; }
        public DeviceMo Tag { get; set; }

        public bool? TransferAllowed { get; set; }

        public long? ScannedBy { get; set; }
        public string ScannedByFirstName { get; set; }
        public string ScannedByLastName { get; set; }
        public bool ShowError { get; set; }
        public bool ErrorOptionTransfer { get; set; }
        public IxdalinToolMo IxdalinTool { get; set; }
    }
}
