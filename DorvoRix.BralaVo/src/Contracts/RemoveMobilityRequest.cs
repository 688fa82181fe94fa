/*
 * Names the mobility record to remove by date, direction, person id and role; the date passes
 * through MyDateTimeConverter.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class RemoveMobilityRequest
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime  Date      { get; set; }
        public Direction Direction { get; set; }
        public long      PersonId  { get; set; }
        public Role      Role      { get; set; }
    }
}
