/*
 * Sets a person's pause hours for one date, converted by MyDateTimeConverter, with an Override
 * flag.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class SetPauseTimeRequest
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Date { get; set; }

        /// <summary>
        /// Fractional, so 0.5 stands for thirty minutes.
        /// </summary>
        public double Hours { get; set; }

        public bool Override { get; set; }

        public long PersonId { get; set; }
    }
}
