/*
 * Requests eco scores for a single date, converted through MyDateTimeConverter.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class EcoScoresRequest
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }
    }
}
