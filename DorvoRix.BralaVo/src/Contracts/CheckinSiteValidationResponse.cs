/*
 * Holds the site ids reported as invalid.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinSiteValidationResponse
    {
        public List<long> InvalidSites { get; set; }
    }
}
