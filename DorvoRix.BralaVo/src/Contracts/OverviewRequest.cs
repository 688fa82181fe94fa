using System;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Time window where Start is included and Stop is excluded; a null Stop leaves the end open.
    /// </summary>
    public class OverviewRequest : PagedRequest
    {
        //<summary>
        // Start of the selected time window (included, required)
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Start { get; set; }

        //<summary> End of the selected (excluded, optional)
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? Stop { get; set; }
    }
}
