/*
 * Read model of one schedule on a unit: unit and schedule names, id, an overdue flag, initial,
 * last and next execution times via MyDateTimeConverter, and the event status with its
 * description, translation, default flag and whether the user may override it.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class ScheduleDetail
    {
        public string   UnitName               { get; set; }
        public string   ScheduleName           { get; set; }
        public long     Id                     { get; set; }
        public bool     Overdue                { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime InitialExecutionTime   { get; set; }

        /// <summary>
        /// Non-nullable like the other two times, so an absent value reads back as
        /// default(DateTime), never null; check for that before showing it.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime LastExecutionTime      { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime NextExecutionTime      { get; set; }

        public long?    EventStatusId          { get; set; }
        public string   EventStatusDescription { get; set; }
        public string   Translation            { get; set; }
        public bool     DefaultStatus          { get; set; }
        public bool     CanOverrideByUser      { get; set; }
    }
}
