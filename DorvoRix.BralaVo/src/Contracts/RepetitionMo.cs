/*
 * One repetition rule of a schedule: an interval type, an optional interval count with a list of
 * specifier values, and an optional location scope given by id, group, type or entity name.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class RepetitionMo
    {
        public string                Id                        { get; set; }
        public RepetitionIntervalTypeMo IntervalType           { get; set; }
        public string                OperatingHoursDescription { get; set; }
        /// <summary>
        /// Nullable, so an unset interval stays distinct from an interval of zero.
        /// </summary>
        public long?                 RepetitionInterval        { get; set; }
        /// <summary>
        /// Stays null unless assigned or present in the JSON; check before iterating.
        /// </summary>
        public List<long>            RepetitionSpecifiers      { get; set; }
        public long?                 LocationId                { get; set; }
        public long?                 LocationGroup             { get; set; }
        public long?                 LocationType              { get; set; }
        public string                LocationEntityName        { get; set; }
    }
}
