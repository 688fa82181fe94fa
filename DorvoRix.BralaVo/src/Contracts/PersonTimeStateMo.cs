using System;
using System.Collections.Generic;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Check-in state of a person over a period. LastIdentifications holds at most the last 10
    /// check-ins. TotalFailedCheckins counts the check-ins that were not accepted. LastCheckinSite
    /// is a string, unlike the numeric site ids used elsewhere.
    /// </summary>
    public class PersonTimeStateMo
    {
        // Last 10 checkins
        public List<TimeIdentificationMo> LastIdentifications { get; set; }

        // Last seen unit id if available
        public long? Unit { get; set; }

        // Last seen unit name if available
        public string UnitName { get; set; }

        // Last seen unit category name if available
        public string UnitCategory { get; set; }

        // totalCheckins: number of times the person checked-in in this period
        public int TotalCheckins { get; set; }

        // totalFailedCheckins: number of times the person checked-in in this period that were not accepted
        public int TotalFailedCheckins { get; set; }

        // Last checkin id if applicable
        public long? LastCheckinId { get; set; }

        // Id of last checkin site if applicable
        public string LastCheckinSite { get; set; }

        // Type of final checkin state
        public CheckinState LastCheckinState { get; set; }
    }
}
