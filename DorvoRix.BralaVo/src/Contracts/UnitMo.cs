using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Refit;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Full unit record, used for assets and persons alike; UnitLinkInfo extends it. CreationDate
    /// is not nullable and reads as DateTime.MinValue when missing, while LastActivity,
    /// LastCostStockLocationTimestamp and ScannedTimestamp are nullable and stay null.
    /// </summary>
    public class UnitMo
    {
        /// <summary>
        /// Identifier of the unit.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Category of the unit.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Name of the unit.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Unit type.
        /// A type can only be assigned to a resource, and not to a person.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// File key of the small preview image, or null when none is set.
        /// </summary>
        public long? AvatarSmall { get; set; }

        /// <summary>
        /// File key of the medium preview image, or null when none is set.
        /// </summary>
        public long? AvatarMedium { get; set; }

        /// <summary>
        /// File key of the large preview image, or null when none is set.
        /// </summary>
        public long? AvatarLarge { get; set; }

        /// <summary>
        /// Creation date of the unit. Use attribute MyDateTimeConverter to convert from/to.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Flag indicating whether the unit is enabled (e.g. will be located by the tag providers) or disabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Entity type.
        /// </summary>
        public long? EntityType { get; set; }

        /// <summary>
        /// Description of the entity type.
        /// </summary>
        public string EntityTypeDescription { get; set; }

        /// <summary>
        /// Code of the unit; unique or not depending on the entity type settings.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Read form of custom fields; writes use CustomFieldSaveMo, as in UnitCreateRequest.
        /// </summary>
        public List<CustomFieldMo> CustomFields { get; set; }

        /// <summary>
        /// Name of the current status of the unit.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Color of the current status of the unit.
        /// </summary>
        public string StatusColor { get; set; }

        /// <summary>
        /// Last activity timestamp. Use attribute MyDateTimeConverter to convert from/to.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? LastActivity { get; set; }

        /// <summary>
        /// Last known cost/stock location.
        /// </summary>
        public long? LastCostStockLocation { get; set; }

        /// <summary>
        /// Description of the last known cost/stock location.
        /// </summary>
        public string LastCostStockLocationDescription { get; set; }

        /// <summary>
        /// Timestamp of the last known cost/stock location date/time. Use attribute MyDateTimeConverter to convert from/to.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? LastCostStockLocationTimestamp { get; set; }

        /// <summary>
        /// Number of overdue scheders.
        /// </summary>
        public long NrOverdueEvents { get; set; }

        /// <summary>
        /// Number of open damages.
        /// </summary>
        public long NrOpenDamages { get; set; }

        /// <summary>
        /// List with additional identifiers set on the unit.
        /// </summary>
        public List<Identifier> Identifiers { get; set; }

        /// <summary>
        /// Plain bool, so it reads as false when the response omits it.
        /// </summary>
        public bool HasOdometer { get; set; }

        /// <summary>
        /// Plain bool, so it reads as false when the response omits it.
        /// </summary>
        public bool HasOperationHours { get; set; }

        /// <summary>
        /// This flag is set if a configuration update is available for this unit in case the
        /// unit is linked with an UWB tag. This is available for UWB tags owners only.
        /// </summary>
        public bool ConfigUpdateAvailable { get; set; }

        /// <summary>
        /// This flag is set if a firmware update is available for this unit in case the unit
        /// is linked with an UWB tag. This is available for UWB tags owners only.
        /// </summary>
        public bool FirmwareUpdateAvailable { get; set; }

        /// <summary>
        /// The identifier of the person who scanned the code
        /// </summary>
        public long? ScannedBy { get; set; }

        /// <summary>
        /// The firstname of the person who scanned the code
        /// </summary>
        public string ScannedByFirstName { get; set; }

        /// <summary>
        /// The lastname of the person who scanned the code
        /// </summary>
        public string ScannedByLastName { get; set; }

        /// <summary>
        /// The timestamp the code was scanned for this unit
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? ScannedTimestamp { get; set; }

        /// <summary>
        /// Battery type as a plain string; null when not reported.
        /// </summary>
        public string BatteryType { get; set; }

        /// <summary>
        /// Not nullable, so it reads as 0 when the response omits it.
        /// </summary>
        public int AssociatedAssetsCount { get; set; }

        /// <summary>
        /// Nested tool details; null when the response omits them.
        /// </summary>
        public IxdalinToolMo IxdalinInfo { get; set; }
    }
}
