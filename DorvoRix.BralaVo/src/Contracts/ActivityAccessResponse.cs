/*
 * Carries a list of activity ids sent back for an access request.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class ActivityAccessResponse
    {
        public List<long> ActivityIds { get; set; }
    }
}
