/*
 * Asks for one person's day by person id and a date passed through MyDateTimeConverter.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class DayDetailRequest
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
        public long PersonId { get; set; }
    }
}
