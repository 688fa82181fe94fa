/*
 * Copies a check-in site's address, customer, distance, registration, site and stop date fields
 * onto a template check-in site, one property at a time, without transforming any value.
 */
using DorvoRix.BralaVo.Contracts;
using Time.Models;

namespace Time.Utils.Mapping
{
    public class CheckinSiteToTemplateCheckinSite : IMapper<CheckinSite, TemplateCheckinSite>
    {
        public TemplateCheckinSite Map(CheckinSite from, TemplateCheckinSite to = null)
        {
            // A supplied target is filled in place and returned, so any of its properties not
            // assigned below keep their old values.
            if (to == null)
                to = new TemplateCheckinSite();

            to.City = from.City;
            to.Country = from.Country;
            to.CustomerId = from.CustomerId;
            to.CustomerName = from.CustomerName;
            to.Distance = from.Distance;
            to.Number = from.Number;
            to.RegistrationId = from.RegistrationId;
            to.SiteDescription = from.SiteDescription;
            to.SiteId = from.SiteId;
            to.StopDate = from.StopDate;
            to.Street = from.Street;
            to.Zip = from.Zip;

            return to;
        }
    }
}
