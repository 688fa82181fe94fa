/*
 * Transfer settings: SourcePod and TargetPod flags, an optional default in-transit status and
 * whether it may be overridden, the unit statuses offered, and the confirmation policy.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class TransferConfigMo
    {
        public bool                SourcePod                    { get; set; }
        public bool                TargetPod                    { get; set; }
        public long?               DefaultInTransitStatus       { get; set; }
        public bool                AllowInTransitStatusOverride { get; set; }
        public List<UnitStatusMo>  Statuses                     { get; set; }
        public ConfirmationPolicy  ConfirmationPolicy           { get; set; }

    }

}
