using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Position sample; speeds in km/h and nullable when unknown. ViolationTypes only matters when
    /// InViolation is true. The timestamp is when the GPS fix was recorded, not when it was
    /// received.
    /// </summary>
    public class MapData
    {
        //<summary>
        // The current position measured longitude (in degrees, WGS84).
        //</summary>
        public double Lon { get; set; }

        //<summary>
        // The current position measured latitude (in degrees, WGS84).
        //</summary>
        public double Lat { get; set; }

        //<summary>
        // The current speed in km/h
        //</summary>
        public int? Speed { get; set; }

        //<summary>
        // The maximum speed in km/h
        //</summary>
        public int? MaxSpeed { get; set; }

        //<summary>
        // Current acceleration in x direction
        //</summary>
        public double? AccelerationX { get; set; }

        //<summary>
        // Current acceleration in y direction
        //</summary>
        public double? AccelerationY { get; set; }

        //<summary>
        // Are there active violations on the unit?
        //</summary>
        public bool InViolation { get; set; }

        //<summary>
        // In violation, this specifies the violation types
        //</summary>
        public List<ViolationType> ViolationTypes { get; set; }

        //<summary>
        // Timestamp when the GPS coordinates were recorded
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
    }
}
