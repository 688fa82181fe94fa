/*
 * Default damage and fixed status ids, two override switches and a UnitStatusMo list.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class DamageConfigMo
    {
        public long? DefaultDamageStatus { get; set; }
        public long? DefaultDamageFixedStatus { get; set; }
        public bool AllowDamageStatusOverride { get; set; }
        public bool AllowDamageFixedStatusOverride { get; set; }
        public List<UnitStatusMo> Statuses { get; set; }
    }
}
