/*
 * Hour figures for one date with a lock flag: mobility distance, mobility hours, pause hours and
 * work hours as doubles.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class DayHoursMo
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
        public bool Locked { get; set; }
        public double MobilityDistance { get; set; }
        public double MobilityHours { get; set; }
        public double PauseHours { get; set; }
        public double WorkHours { get; set; }
    }
}
