/*
 * Paged location search by a text value and a coordinate.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CostStockLocationSearchRequest : PagedRequest
    {
        public string SearchValue { get; set; }
        public Coordinate Coordinate { get; set; }
    }
}
