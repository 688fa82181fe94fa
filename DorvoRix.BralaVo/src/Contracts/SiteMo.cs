/*
 * Site entry with id, description, an optional distance, and optional start and stop times passed
 * through MyDateTimeConverter, shaped like ProjectCodeMo but with a description.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class SiteMo
    {
        public long   Id          { get; set; }
        public string Description { get; set; }
        public int?   Distance    { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? Start { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? Stop { get; set; }
    }
}
