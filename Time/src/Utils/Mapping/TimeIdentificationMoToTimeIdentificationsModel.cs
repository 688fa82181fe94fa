/*
 * Converts a time identification message into its database row. Identifiers, status, site and unit
 * are copied, the coordinate is split into longitude and latitude, and only the first linked
 * person is kept.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Linq;
using Time.Database.Tables;

namespace Time.Utils.Mapping
{
    public class TimeIdentificationMoToTimeIdentificationsModel : IMapper<TimeIdentificationMo, TimeIdentificationsModel>
    {
        public TimeIdentificationsModel Map(TimeIdentificationMo from, TimeIdentificationsModel to = null)
        {
            if (to == null)
                to = new TimeIdentificationsModel();
            // A null Id is replaced by an unrelated non-negative random int, so the same message
            // mapped twice gets different ids.
            to.IdentificationId = from.Id ?? new Random().Next();
            to.Code = from.Code;
            // A null or empty identification list gives a null person id.
            to.PersonId = from.PersonIdentificationMos?.FirstOrDefault()?.Person;
            to.StatusId = from.Status;
            to.StatusDescription = from.StatusDescription;
            to.Color = from.Color;
            to.Site = from.Site;
            to.Unit = from.Unit;
            to.UnitName = from.UnitName;
            to.Longitude = from.Coordinate?.Longitude;
            to.Latitude = from.Coordinate?.Latitude;
            to.IdentificationTimestamp = from.IdentificationTimestamp;
            to.Edited = from.Edited;
            return to;
        }
    }
}
