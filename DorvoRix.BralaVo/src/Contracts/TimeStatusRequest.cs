/*
 * Requests time statuses for the listed person ids.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TimeStatusRequest
    {
        public List<long> Persons { get; set; }
    }
}
