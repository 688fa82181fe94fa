using System;
using System.Collections.Generic;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    // Response after getting details
    public class EntityDetailResponse
    {
        //<summary>
        // Id of asset.
        //</summary>
        public long Id { get; set; }

        //<summary>
        // The name of the entity.
        //</summary>
        public string Name { get; set; }

        //<summary>
        // Identifier of the entity's avatar.
        //</summary>
        public long? AvatarId { get; set; }

        //<summary>
        //  Indicates whether the asset is the unit, location or person (depending on searchtype)
        //</summary>
        public SearchEntityType SearchEntityType { get; set; }

        //<summary>
        // Type of the unit.
        //</summary>
        public SearchUnitType? SearchUnitType { get; set; }

        //<summary>
        // Type of the location.
        //</summary>
        public SearchLocationType? SearchLocationType { get; set; }

        //<summary>
        // List of groups (group name + id)
        //</summary>
        public Dictionary<long, string> Groups { get; set; }

        //<summary>
        // List of entityTypes
        //</summary>
        public List<string> EntityType { get; set; }

        //<summary>
        // Position information
        //</summary>
        public EntityPositionInfo PositionInfo { get; set; }

        //<summary>
        // Detailed contact information
        //</summary>
        public EntityContactInfo ResponsibleContact { get; set; }
        /// <summary>
        /// The converter controls the wire format of this date; the property stays nullable so an
        /// absent start date deserializes as null.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        //<summary>
        // Start date over which the entity is valid.
        //</summary>
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Same custom date format as StartDate; null when the entity has no end of validity.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        //<summary>
        // The last date of validity of the entity.
        //</summary>
        public DateTime? StopDate { get; set; }

        //<summary>
        // External reference
        //</summary>
        public string ExternalReference { get; set; }

        //<summary>
        // The available information for a unit
        //</summary>
        public DetailUnitInfo UnitInfo { get; set; }

        //<summary>
        // The available information for a location
        //</summary>
        public DetailLocationInfo LocationInfo { get; set; }

        //<summary>
        // The available information for a person
        //</summary>
        public DetailPersonInfo PersonInfo { get; set; }
    }
}
