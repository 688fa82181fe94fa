namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Body to change the stock unit given by id in the route; Cost is optional.
    /// </summary>
    public class StockKeepingUnitUpdateRequest
    {
        public long Consumable { get; set; }
        public string Description { get; set; }
        public double? Cost { get; set; }
        public string Code { get; set; }
        public int Amount { get; set; }
    }
}
