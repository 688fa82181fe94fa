/*
 * Turns a stored time identification row into a status activity. It also carries over the site
 * name and the check-in id and state, which TimeIdentificationsMoToTemplateStatusActivity leaves
 * unset.
 */
using DorvoRix.BralaVo.Contracts;
using Time.Database.Tables;
using Time.Models;

namespace Time.Utils.Mapping
{
    public class TimeIdentificationsModelToTemplateStatusActivity : IMapper<TimeIdentificationsModel, TemplateStatusActivity>
    {
        public TemplateStatusActivity Map(TimeIdentificationsModel from, TemplateStatusActivity to = null)
        {

            if (to == null)
                to = new TemplateStatusActivity();

            // Id.Value throws when the row has no Id, so only rows with an id can be mapped.
            to.Id = from.Id.Value;
            to.StatusId = from.StatusId;
            to.IdentificationId = from.IdentificationId;
            to.PersonId = from.PersonId;
            to.StatusDescription = from.StatusDescription;
            to.StatusColor = from.Color;
            to.Project = from.Code;
            to.StartTime = from.IdentificationTimestamp;
            to.Site = from.SiteName;
            to.CheckinId = from.CheckinId;
            to.CheckinStatus = from.CheckinState;
            to.UnitId = from.Unit;
            to.UnitName = from.UnitName;
            to.Edited = from.Edited;

            return to;
        }
    }
}
