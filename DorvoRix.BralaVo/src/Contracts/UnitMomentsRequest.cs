using System;
using System.Net.Http;
using Refit;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// UnitId and PersonId are both nullable, so a request can carry either one. MomentsDate must
    /// always be given, since DateTime cannot be null.
    /// </summary>
    public class UnitMomentsRequest
    {
        /// <summary>
        /// Target unit identifier.
        /// </summary>
        public long? UnitId { get; set; }

        /// <summary>
        /// Target operator/person identifier.
        /// </summary>
        public long? PersonId { get; set; }

        /// <summary>
        /// Day for which moment data needs to be retrieved.
        /// Use attribute MyDateTimeConverter to convert from/to.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime MomentsDate { get; set; }
    }
}
