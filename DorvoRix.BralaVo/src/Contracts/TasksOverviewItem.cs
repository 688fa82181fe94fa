/*
 * Row of a task overview: task and entity ids, entity name, optional avatar, unit type,
 * description, timestamp via MyDateTimeConverter, and a state typed TaskStateType, unlike the
 * TaskStatus used in TaskStateHistory.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class TasksOverviewItem
    {
        public long TaskId { get; set; }
        public long EntityId { get; set; }
        public string EntityName { get; set; }
        public long? AvatarId { get; set; }
        public SearchUnitType UnitType { get; set; }
        public string Description { get; set; }
        public TaskStateType State { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
    }
}
