/*
 * Status text and colour string for one unit id.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class AssetStatusResponse
    {
        public long UnitId { get; set; }
        public string Status { get; set; }
        public string Color { get; set; }
    }
}
