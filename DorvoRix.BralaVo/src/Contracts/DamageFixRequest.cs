/*
 * Fix data for the damage with this string id: comment, optional cost, optional fixed-status
 * override and a timestamp.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class DamageFixRequest
    {
        public string Id { get; set; }
        public string Comment { get; set; }
        public double? Cost { get; set; }
        public long? OverrideFixedStatus { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
    }
}
