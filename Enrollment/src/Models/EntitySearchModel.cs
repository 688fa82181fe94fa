using System;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Enums;

namespace Enrollment.Models
{
    /// <summary>
    /// Opens the entity search for an entity custom field; the chosen entity is handed to
    /// ItemSelected.
    /// </summary>
    public class EntitySearchModel
    {
        public InputTypeEnum InputType { get; set; }

        public Action<EntitySummaryMo> ItemSelected { get; set; }

        public long? GroupRestriction { get; set; }
    }
}
