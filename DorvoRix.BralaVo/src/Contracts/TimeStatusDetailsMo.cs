/*
 * Status details for time registration: the status, mobility, passenger, checkin and vehicle
 * logout flags, code behavior with a custom-code switch, prefilled site and project code, whether
 * sites and codes exist, and per-person status configs.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TimeStatusDetailsMo
    {
        public TimeStatusMo Status { get; set; }
        public bool Mobility { get; set; }
        public bool Passenger { get; set; }
        public bool Checkin { get; set; }
        public bool VehicleLogout { get; set; }
        public CodeBehavior CodeBehavior { get; set; }
        public bool AllowCustomCode { get; set; }
        public SiteMo PrefillSite { get; set; }
        public ProjectCodeMo PrefillCode { get; set; }
        public bool HasSites { get; set; }
        public bool HasCodes { get; set; }
        public List<PersonStatusConfig> PersonStatusConfigs { get; set; }
    }
}
