using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Permissions granted to the profile.
    /// </summary>
    public class PermissionProfileMo
    {
        //<summary>
        // List of assigned permissions
        //</summary>
        public List<PermissionType> Permissions { get; set; }
    }
}
