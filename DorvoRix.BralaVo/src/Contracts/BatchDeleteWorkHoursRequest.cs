/*
 * Work hours to delete for one person on one date across several activity ids. It also has an
 * optional project id and a project-hours flag.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class BatchDeleteWorkHoursRequest
    {
        public List<long> ActivityIds { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
        public bool DeleteProjectHours { get; set; }
        public long PersonId { get; set; }
        public long? ProjectId { get; set; }
    }
}
