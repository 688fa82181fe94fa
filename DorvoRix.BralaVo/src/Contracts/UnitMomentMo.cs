using System;
using System.Net.Http;
using Refit;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// One segment of unit movement between From and To. From and To are not nullable and read as
    /// DateTime.MinValue when missing, while the coordinates and location names stay null.
    /// </summary>
    public class UnitMomentMo
    {
        /// <summary>
        /// Start date/time of the momentstate. Use attribute MyDateTimeConverter to convert from/to.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime From { get; set; }

        /// <summary>
        /// Stop date/time of the momentstate. Use attribute MyDateTimeConverter to convert from/to.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime To { get; set; }

        /// <summary>
        /// From coordinate.
        /// </summary>
        public Coordinate FromCoordinate { get; set; }

        /// <summary>
        /// To coordinate.
        /// </summary>
        public Coordinate ToCoordinate { get; set; }

        /// <summary>
        /// From location.
        /// </summary>
        public string FromLocation { get; set; }

        /// <summary>
        /// To location
        /// </summary>
        public string ToLocation { get; set; }
    }
}
