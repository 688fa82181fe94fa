using System;
using System.Linq;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Work item from timeclock report.
    /// </summary>
    public class WorkItemMo
    {
        /// <summary>
        /// Identifier of the activity.
        /// </summary>
        public Nullable<long> Activity { get; set; }

        /// <summary>
        /// Description of the activity.
        /// </summary>
        public string ActivityDescription { get; set; }

        /// <summary>
        /// Duration in hours.
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// Identifier of the project.
        /// </summary>
        public Nullable<long> Project { get; set; }

        /// <summary>
        /// Description of the project.
        /// </summary>
        public string ProjectDescription { get; set; }
    }
}
