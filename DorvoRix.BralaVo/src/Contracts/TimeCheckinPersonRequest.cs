/*
 * Checks in the person with the given id at a timestamp passed through MyDateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class TimeCheckinPersonRequest
    {
        public long Person { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }

    }
}
