using System;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Short execution entry for lists; the timestamp uses the shared custom date format.
    /// </summary>
    public class ExecutionSummaryMo
    {
        //<summary>
        // ID of the execution
        //</summary>
        public long ExecutionId { get; set; }

        //<summary>
        /// Timestamp of the execution
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }

        //<summary>
        // Execution description
        //</summary>
        public string Description { get; set; }
    }
}
