using System;
using System.Net.Http;
using Refit;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class WeekDetailRequest
    {
        /// <summary>
        /// Identifier of the person the details are for; not nullable, so it is 0 if left unset.
        /// </summary>
        public long PersonId { get; set; }

        /// <summary>
        /// Start date of request. Use attribute MyDateTimeConverter.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Start { get; set; }

        /// <summary>
        /// Stop date of request. Use attribute MyDateTimeConverter.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Stop { get; set; }
    }
}
