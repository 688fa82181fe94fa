/*
 * One time identification: optional id, the identified persons, status with description and color,
 * optional site, code and unit with its name, a coordinate, a timestamp via MyDateTimeConverter, a
 * notification token, and flags for timestamp use and editing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class TimeIdentificationMo
    {
        /// <summary>
        /// Nullable, so it can be left out of the payload when no id is known.
        /// </summary>
        public long?                       Id                         { get; set; }
        public List<PersonIdentificationMo> PersonIdentificationMos   { get; set; }
        public long?                       Status                     { get; set; }
        public string                      StatusDescription          { get; set; }
        public string                      Color                      { get; set; }
        public long?                       Site                       { get; set; }
        public string                      Code                       { get; set; }
        public long?                       Unit                       { get; set; }
        public string                      UnitName                   { get; set; }
        public Coordinate                  Coordinate                 { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value serializes as default(DateTime); set it before sending.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime IdentificationTimestamp { get; set; }
        public string NotificationToken { get; set; }
        public bool UseMoIdentificationTimestamp { get; set; }
        public bool Edited { get; set; }
    }
}
