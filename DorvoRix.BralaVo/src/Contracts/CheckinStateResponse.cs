/*
 * Wraps a list of CheckinStateMo entries.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinStateResponse
    {
        public List<CheckinStateMo> CheckinItems { get; set; }
    }
}
