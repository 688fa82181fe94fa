/*
 * Names a stock keeping unit and gives its amount.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SkuSummaryMo
    {
        public string Name      { get; set; }
        public int    SkuAmount { get; set; }
    }
}
