/*
 * Carries one check-in site's ids, customer, address parts, stop date and distance as plain
 * auto-properties, so a row bound to it does not see later changes.
 */
using System;

namespace Time.Models
{
    /// <summary>
    /// The site of a check-in.
    /// </summary>
    public class TemplateCheckinSite
    {
        public long SiteId { get; set; }
        public string SiteDescription { get; set; }
        public string RegistrationId { get; set; }
        public DateTime StopDate { get; set; }
        public long CustomerId { get; set; }
        public string CustomerName { get; set; }
        public int Distance { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Number { get; set; }
        public string Street { get; set; }
        public string Zip { get; set; }
    }
}
