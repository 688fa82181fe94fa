/*
 * Work hours for one date applied to a list of person ids, with optional pause hours and an
 * override flag; the date goes through MyDateTimeConverter.
 */
using System;
using System.Collections.Generic;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    public class HoursBatchRequest
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
        public bool Override { get; set; }
        public double? PauseHours { get; set; }
        public List<long> PersonIds { get; set; }
        public List<WorkHoursMo> WorkHours { get; set; }
    }
}
