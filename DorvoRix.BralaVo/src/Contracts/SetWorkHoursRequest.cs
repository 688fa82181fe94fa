/*
 * Records a person's work hours for one date, optionally tied to an activity id and a project id,
 * with an Override flag.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class SetWorkHoursRequest
    {
        public long? ActivityId { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }

        /// <summary>
        /// Fractional hours; 7.5 means seven and a half hours.
        /// </summary>
        public double Hours { get; set; }

        public bool Override { get; set; }

        public long PersonId { get; set; }

        public long? ProjectId { get; set; }
    }
}
