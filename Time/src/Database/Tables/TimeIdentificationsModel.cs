/*
 * Stores one identification as a flat row: a single person, status, site, unit, check-in state,
 * role and position. Where TimeIdentification keeps a list of persons and a Coordinate, this row
 * has one PersonId and separate Longitude and Latitude columns, which SQLite can store directly.
 * Edited starts false, and the timestamp uses MyDateTimeConverter for JSON.
 */
using Newtonsoft.Json;
using SQLite;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.BralaVo.Utils;
using System;

namespace Time.Database.Tables
{
    public class TimeIdentificationsModel
    {
        [PrimaryKey, AutoIncrement]
        public long? Id { get; set; }
        /// <summary>
        /// Starts at 0 until a real identification id is assigned.
        /// </summary>
        public long IdentificationId { get; set; } = 0;
        public long? PersonId { get; set; }
        [Indexed]
        public long? LoginId { get; set; } = null;
        public long? StatusId { get; set; } = null;
        public string StatusDescription { get; set; }
        public string Color { get; set; }
        public long? Site { get; set; } = null;
        public string SiteName { get; set; } = null;
        public long? CheckinId { get; set; } = null;
        public CheckinState CheckinState { get; set; }
        public string Code { get; set; } = null;
        public long? Unit { get; set; } = null;
        public string UnitName { get; set; } = null;
        public PersonRoleType RoleType { get; set; }
        /// <summary>
        /// Longitude and Latitude stay null when no position was captured.
        /// </summary>
        public double? Longitude { get; set; } = null;
        public double? Latitude { get; set; } = null;
        public bool Edited { get; set; } = false;
        /// <summary>
        /// This attribute affects Newtonsoft JSON only; SQLite stores the value through the
        /// connection's DateTime settings.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime IdentificationTimestamp { get; set; }
    }
}
