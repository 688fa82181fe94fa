using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Driving or idle period. Duration is in milliseconds, so 90000 means 1.5 minutes, and
    /// Distance is in meters. During an active period, To holds placeholder values. The address
    /// lists are only filled on special request. TotalEcoScore is a string.
    /// </summary>
    public class MomentData
    {
        //<summary>
        // Details about the beginning of the driving period
        //</summary>
        public TimeData From { get; set; }

        //<summary>
        // Details of the end of the driving period (during an active driving period, these details are placeholders)
        //</summary>
        public TimeData To { get; set; }

        //<summary>
        // Driven distance in meter
        //</summary>
        public int? Distance { get; set; }

        //<summary>
        // Duration of the driving period in milliseconds
        //</summary>
        public long Duration { get; set; }

        //<summary>
        // Driving event or idle moment
        //</summary>
        public UnitMomentType Type { get; set; }

        //<summary>
        // Only available on special request
        //</summary>
        public List<string> FromAddresses { get; set; }

        //<summary>
        // Only available on special request
        //</summary>
        public List<string> ToAddresses { get; set; }

        //<summary>
        // The longitude of the starting point
        //</summary>
        public double? FromLon { get; set; }

        //<summary>
        // The latitude of the starting point
        //</summary>
        public double? FromLat { get; set; }

        //<summary>
        // The longitude of the ending point
        //</summary>
        public double? ToLon { get; set; }

        //<summary>
        // The latitude of the ending point
        //</summary>
        public double? ToLat { get; set; }

        //<summary>
        // Containing all idle periods, if these were requested
        //</summary>
        public List<IdleMomentMo> IdleMoments { get; set; }

        //<summary>
        // Containing total idle time
        //</summary>
        public long? IdleTimeMillis { get; set; }

        //<summary>
        // The driver specific ecoscore
        //</summary>
        public string TotalEcoScore { get; set; }
    }
}
