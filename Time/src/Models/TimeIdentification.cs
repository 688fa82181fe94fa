/*
 * Holds one identification event shared by several persons: status, site, code, unit, role,
 * position and a timestamp serialized with MyDateTimeConverter. Each PersonIdentification in the
 * list gets these shared values.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.BralaVo.Utils;
using System;
using System.Collections.Generic;

namespace Time.Models
{
    public class TimeIdentification
    {
        /// <summary>
        /// Every entry shares the status, site, unit, coordinate and timestamp declared below.
        /// </summary>
        public List<PersonIdentification> PersonIdentifications { get; set; }
        public long? StatusId { get; set; }
        public string StatusDescription { get; set; }
        public string Color { get; set; }
        public long? Site { get; set; }
        public string Code { get; set; }
        public long? Unit { get; set; }
        public string UnitName { get; set; }
        public PersonRoleType RoleType { get; set; }
        public Coordinate Coordinate { get; set; }
        /// <summary>
        /// The converter controls how the timestamp is written and read as JSON.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime IdentificationTimestamp { get; set; }
    }
}
