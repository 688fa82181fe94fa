using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Event status for unit due in minutes.
    /// </summary>
    public class UnitScheduleDueMo
    {
        /// <summary>
        /// Identifier of the unit. DueIn counts minutes while NextDueOn is milliseconds since the
        /// epoch, so do not mix them: DueIn 90 is 1.5 hours.
        /// </summary>
        public long UnitId { get; set; }

        /// <summary>
        /// Identifier of the schedule this due status belongs to.
        /// </summary>
        public long ScheduleId { get; set; }

        /// <summary>
        /// Name of the unit.
        /// </summary>
        public string UnitName { get; set; }

        /// <summary>
        /// Name of the schedule
        /// </summary>
        public string ScheduleName { get; set; }

        /// <summary>
        /// Indication of how soon the unit is due in minutes.
        /// E.g. over how many minutes is the next event for the unit with that event. Only one event is supported here.
        /// If the value is null there is no due event anymore.
        /// </summary>
        public long? DueIn { get; set; }

        /// <summary>
        /// When the next due succeeding schedule will take place.
        /// Millis since epoch.
        /// If the value is null there is no due event anymore.
        /// </summary>
        public long? NextDueOn { get; set; }

        /// <summary>
        /// Repetition type in minutes, hours or days.
        /// </summary>
        public RepetitionType RepetitionType { get; set; }

        /// <summary>
        /// Whether this event is overdue or not.
        /// </summary>
        public bool Overdue { get; set; }
    }
}
