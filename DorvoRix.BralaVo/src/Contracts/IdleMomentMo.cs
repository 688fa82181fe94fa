using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Idle period with start and end details; Lon and Lat describe the end point. Addresses is
    /// only filled on special request, so expect null.
    /// </summary>
    public class IdleMomentMo
    {
        //<summary>
        // Details about the beginning of the idle period
        //</summary>
        public TimeData From { get; set; }

        //<summary>
        // Details of the ending/resumption of the idle period
        //</summary>
        public TimeData To { get; set; }

        //<summary>
        // The longitude of the end point
        //</summary>
        public double Lon { get; set; }

        //<summary>
        // The latitude of the end point
        //</summary>
        public double Lat { get; set; }

        //<summary>
        // Only available on special request
        //</summary>
        public List<string> Addresses { get; set; }
    }
}
