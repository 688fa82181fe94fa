/*
 * Location record with id, description, code and a CostStockLocationType. Distance, Lon and Lat
 * are optional and stay null when absent.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CostStockLocationMo
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public int? Distance { get; set; }
        public string Code { get; set; }
        public CostStockLocationType Type { get; set; }
        public double? Lon { get; set; }
        public double? Lat { get; set; }
    }
}
