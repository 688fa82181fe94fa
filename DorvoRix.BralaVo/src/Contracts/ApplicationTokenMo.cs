/*
 * Describes an application token by its Guid and description, plus lists of person, asset,
 * person-group and asset-group ids. MyDateTimeConverter carries its Start and Stop dates in JSON
 * as Unix epoch milliseconds.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class ApplicationTokenMo
    {
        public string Guid { get; set; }
        public string Description { get; set; }
        public List<long> Persons { get; set; }
        public List<long> Assets { get; set; }
        public List<long> PersonGroups { get; set; }
        public List<long> AssetGroups { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Start { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Stop { get; set; }
    }
}
