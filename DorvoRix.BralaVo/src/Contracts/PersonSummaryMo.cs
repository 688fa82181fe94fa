using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Adds person fields to the summary; a null Start or Stop leaves that end of the validity
    /// period open.
    /// </summary>
    public class PersonSummaryMo : EntitySummaryMo
    {
        //<summary>
        // Pin code
        //</summary>
        public string Pincode { get; set; }

        //<summary>
        // Person is a passenger
        //</summary>
        public bool? Passenger { get; set; }

        //<summary>
        // Start date over which the person is active
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? Start { get; set; }

        //<summary>
        // The last date of validity of the person
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? Stop { get; set; }

        //<summary>
        // Never driver
        //</summary>
        public bool? NeverDriver { get; set; }
    }
}
