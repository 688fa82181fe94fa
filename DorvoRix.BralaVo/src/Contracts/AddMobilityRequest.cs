/*
 * Carries one mobility entry for a person: date, direction, role, distance, hours and an Override
 * flag. MyDateTimeConverter writes the Date as epoch milliseconds.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class AddMobilityRequest
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
        public Direction Direction { get; set; }
        public double Distance { get; set; }
        public double Hours { get; set; }
        public bool Override { get; set; }
        public long PersonId { get; set; }
        public Role Role { get; set; }
    }
}
