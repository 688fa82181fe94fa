/*
 * Identifies hours to delete by person and date, with optional activity and project ids.
 * BatchDeleteWorkHoursRequest takes several activity ids instead.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class DeleteWorkHoursRequest
    {
        public long? ActivityId { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
        public long PersonId { get; set; }
        public long? ProjectId { get; set; }
    }
}
