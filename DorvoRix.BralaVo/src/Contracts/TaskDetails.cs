/*
 * Detail view of a task on one entity: entity id and name, optional avatar id, unit type, subject
 * and description, location text and coordinate, plus its list of TaskStateHistory entries.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TaskDetails
    {
        public long EntityId { get; set; }
        public string EntityName { get; set; }
        public long? AvatarId { get; set; }
        public SearchUnitType UnitType { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public List<TaskStateHistory> TaskStateHistory { get; set; }
        public string LocationDescription { get; set; }
        public Coordinate Coordinate { get; set; }
    }
}
