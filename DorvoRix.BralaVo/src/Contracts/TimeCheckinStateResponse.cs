/*
 * Holds the list of CheckinStateMo entries returned.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TimeCheckinStateResponse
    {
        public List<CheckinStateMo> CheckinStates { get; set; }
    }
}
