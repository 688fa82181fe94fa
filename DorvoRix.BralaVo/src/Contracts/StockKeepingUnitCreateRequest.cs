namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Body to create a stock unit of a consumable; Cost is optional.
    /// </summary>
    public class StockKeepingUnitCreateRequest
    {
        public long Consumable { get; set; }
        public string Description { get; set; }
        public double? Cost { get; set; }
        public string Code { get; set; }
        public int Amount { get; set; }
    }
}
