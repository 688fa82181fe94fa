/*
 * Lock status query for a list of person ids on one date, with the date passed through
 * MyDateTimeConverter.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckLockStatusRequest
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
        public List<long> PersonIds { get; set; }
    }
}
