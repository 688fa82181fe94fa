/*
 * One person's day: date, names, lock flag, mobility and work item lists, plus totals for mobility
 * distance and hours, overtime, pause and work hours.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class DayDetailResponse
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool Locked { get; set; }
        public List<MobilityItemMo> MobilityItems { get; set; }
        public long PersonId { get; set; }
        /// <summary>
        /// The totals are separate doubles next to the item lists. Nothing here derives them from
        /// the lists, so they hold whatever the sender put in.
        /// </summary>
        public double TotalMobilityDistance { get; set; }
        public double TotalMobilityHours { get; set; }
        public double TotalOvertimeHours { get; set; }
        public double TotalPauseHours { get; set; }
        public double TotalWorkHours { get; set; }
        public List<WorkItemMo> WorkItems { get; set; }
    }
}
