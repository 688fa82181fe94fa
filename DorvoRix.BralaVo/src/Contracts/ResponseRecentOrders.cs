/*
 * Summary of a recent order: four timestamps converted by MyDateTimeConverter, requested,
 * confirmed and declined counts, optional TargetCsl, RequestedCsl and order ids, and the requested
 * position.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class ResponseRecentOrders
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Created { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Non-nullable, so when the field is absent from the JSON it stays default(DateTime)
        /// rather than null; treat that value as no time.
        /// </summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime CompleteOrCanceled { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Ready { get; set; }

        public int        NrRequested        { get; set; }
        public int        NrConfirmed        { get; set; }
        public int        NrDeclined         { get; set; }
        public long?      TargetCsl          { get; set; }
        public long?      RequestedCsl       { get; set; }
        public long?      OrderId            { get; set; }
        public Coordinate RequestedPosition  { get; set; }
    }
}
