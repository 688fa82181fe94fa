/*
 * Full schedule definition: optional id and a target given by unit, unit group, unit entity type
 * or entity name, title and description, flags for which inputs are required, repetition rules,
 * checklist items, and event statuses with a default and override switches.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class ScheduleMo
    {
        /// <summary>
        /// All ids are nullable, so any of them may be left out of the payload.
        /// </summary>
        public long?                   Id                   { get; set; }
        public long?                   UnitId               { get; set; }
        public long?                   UnitGroupId          { get; set; }
        public long?                   UnitEntityTypeId     { get; set; }
        public string                  EntityName           { get; set; }
        public string                  Title                { get; set; }
        public string                  Description          { get; set; }
        /// <summary>
        /// Each Required flag defaults to false when absent from the JSON.
        /// </summary>
        public bool                    OdometerRequired     { get; set; }
        public bool                    CommentRequired      { get; set; }
        public bool                    CostRequired         { get; set; }
        public bool                    AttachmentRequired   { get; set; }
        public bool                    OperatingHoursRequired { get; set; }
        public bool                    CanOverrideAssetStatus { get; set; }
        /// <summary>
        /// The lists stay null unless assigned or present in the JSON, so null-check them before
        /// iterating.
        /// </summary>
        public List<RepetitionMo>      Repetitions          { get; set; }
        public List<ChecklistItemMo>   ChecklistItems       { get; set; }
        public long?                   DefaultStatus        { get; set; }
        public bool                    CanOverrideEventStatus { get; set; }
        public List<EventStatus>       EventStatuses        { get; set; }
    }
}
