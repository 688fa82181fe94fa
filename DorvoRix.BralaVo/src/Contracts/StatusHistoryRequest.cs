/*
 * Time window for a status history query, with start and stop both passed through
 * MyDateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class StatusHistoryRequest
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Start { get; set; }
        
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Stop { get; set; }
    }
}
