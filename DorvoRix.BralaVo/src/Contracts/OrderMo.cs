/*
 * Order request: cost-stock location, a due date through MyDateTimeConverter, a request comment
 * and a collection of OrderItemMo, plus paging fields inherited from PagedRequest.
 */
using System;
using System.Collections.ObjectModel;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    public class OrderMo : PagedRequest
    {
        public long CostStockLocation { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime DueDate { get; set; }
        public string RequestComment {get; set; }
        public Collection<OrderItemMo> OrderItems { get; set; }
    }
}
