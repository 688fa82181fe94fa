using System;
using System.Net.Http;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Hours is a double, so partial hours are allowed: 1.5 means 90 minutes.
    /// </summary>
    public class WorkHoursMo
    {
        /// <summary>
        /// Identifier of the activity where the worker has worked on.
        /// </summary>
        public Nullable<long> ActivityId { get; set; }

        /// <summary>
        /// Amount of hours.
        /// </summary>
        public double Hours { get; set; }

        /// <summary>
        /// Identifier of the project of which the activity is part.
        /// </summary>
        public Nullable<long> ProjectId { get; set; }
    }
}
