using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    // Search result
    public class GeneralSearchResponseItem
    {
        //<summary>
        // Id of entity
        //</summary>
        public long Id { get; set; }

        //<summary>
        // Name of the entity
        //</summary>
        public string Name { get; set; }

        //<summary>
        // Type of the entity
        //</summary>
        public SearchEntityType EntityType { get; set; }

        //<summary>
        // Type of the unit.
        //</summary>
        public SearchUnitType? UnitType { get; set; }

        //<summary>
        // Location type
        //</summary>
        public SearchLocationType? LocationType { get; set; }

        //<summary>
        // Name of the entity type.
        //</summary>
        public string TypeName { get; set; }

        //<summary>
        // Groups the entity is member of
        //</summary>
        public List<string> GroupNames { get; set; }

        //<summary>
        /// Distance in meters
        /// </summary>
        public long? Distance { get; set; }
    }
}
