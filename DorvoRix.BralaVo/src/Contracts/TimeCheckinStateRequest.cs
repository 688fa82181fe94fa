/*
 * Asks for the states of the listed checkin ids.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TimeCheckinStateRequest
    {
        public List<long> CheckinIds { get; set; }
    }
}
