/*
 * Turns a time identification message directly into a status activity for display. Code maps to
 * Project, the timestamp to StartTime, and Color to StatusColor.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Linq;
using Time.Database.Tables;
using Time.Models;

namespace Time.Utils.Mapping
{
    public class TimeIdentificationsMoToTemplateStatusActivity : IMapper<TimeIdentificationMo, TemplateStatusActivity>
    {
        public TemplateStatusActivity Map(TimeIdentificationMo from, TemplateStatusActivity to = null)
        {

            if (to == null)
                to = new TemplateStatusActivity();

            // Falls back to a random id when Id is null.
            to.Id = from.Id ?? new Random().Next();
            to.StatusId = from.Status;
            // A second random number is drawn here, so when Id is null, IdentificationId and Id
            // are generated separately and can differ.
            to.IdentificationId = from.Id ?? new Random().Next();
            // Only the first linked person is used; a null or empty list leaves PersonId null.
            to.PersonId = from.PersonIdentificationMos?.FirstOrDefault()?.Person;
            to.StatusDescription = from.StatusDescription;
            to.StatusColor = from.Color;
            to.Project = from.Code;
            to.StartTime = from.IdentificationTimestamp;
            to.UnitId = from.Unit;
            to.UnitName = from.UnitName;
            to.Edited = from.Edited;

            return to;
        }
    }
}
