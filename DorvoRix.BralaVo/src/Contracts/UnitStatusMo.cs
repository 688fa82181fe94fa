/*
 * Plain data describing one unit status, identified by a non-nullable id.
 */
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Unit status.
    /// </summary>
    public class UnitStatusMo
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Color { get; set; }

        public long? Avatar { get; set; }

        /// <summary>
        /// Nullable, so a status may have no order value.
        /// </summary>
        public int? Order { get; set; }

        public bool Lock { get; set; }
    }
}
