/*
 * Wraps a list of PersonLockedStatus entries, each a person id with a locked flag.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class LockStatusResponse
    {
        public List<PersonLockedStatus> LockedStatuses { get; set; }
    }
}
