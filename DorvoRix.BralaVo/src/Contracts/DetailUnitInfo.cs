/*
 * Unit detail: last data time, a UnitSummary status with its since time, and messaging and task
 * flags. Both dates go through MyDateTimeConverter.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class DetailUnitInfo
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime LastData { get; set; }
        public UnitSummary Status { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime StatusSince { get; set; }
        public bool HasMessaging { get; set; }
        public bool HasTasks { get; set; }
    }
}
