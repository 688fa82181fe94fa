/*
 * A list of batteries plus an instructions URL string.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class BatteryInfoResponse
    {
        public List<BatteryMo> Batteries { get; set; }
        public string InstructionsUrl { get; set; }
    }
}
