/*
 * Project code entry with its id, code text, an optional distance, and optional start and stop
 * times that are read and written through MyDateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class ProjectCodeMo
    {
        public long   Id       { get; set; }
        public string Code     { get; set; }
        public int?   Distance { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? Start { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? Stop { get; set; }
    }
}
