/*
 * Answer to an hours batch, holding a list of conflicts.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class HoursBatchResponse
    {
        public List<HoursConflict> Conflicts { get; set; }
    }
}
