using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Per-entity task summary that inherits the status counters from TaskStatusSummary.
    /// </summary>
    public class EntityTasksOverviewItem : TaskStatusSummary
    {
        //<summary>
        // Id of the entity
        //</summary>
        public long EntityId { get; set; }

        //<summary>
        // Name/title of the entity
        //</summary>
        public string EntityName { get; set; }

        //<summary>
        // Id of the entity's avatar
        //</summary>
        public long? AvatarId { get; set; }

        //<summary>
        // Type of the unit. None for entities other than unit.
        //</summary>
        public SearchUnitType UnitType { get; set; }
    }
}
