/*
 * A check-in site with its ids, description, registration id, stop date, customer fields, address
 * fields and an integer distance.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinSite
    {
        public long SiteId { get; set; }
        public string SiteDescription { get; set; }
        public string RegistrationId { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime StopDate { get; set; }
        public long CustomerId { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// This is a plain int, so a missing distance reads as 0; there is no null state.
        /// </summary>
        public int Distance { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Number { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
    }
}
