/*
 * Carries the settings for one custom-field entry; its values are plain properties set by the
 * caller.
 */
using System.Collections.Generic;
using DorvoRix.Enums;

namespace Enrollment.Models
{
    /// <summary>
    /// What DynamicEntryFactory needs to build the entry of one custom field.
    /// </summary>
    public class DynamicEntryConfigModel
    {
        public long Id { get; set; }

        public InputTypeEnum Type { get; set; }

        public string Title { get; set; }

        public bool Required { get; set; }

        /// <summary>
        /// Entries are editable unless told otherwise, while CheckBoxEditable starts false.
        /// </summary>
        public bool Editable { get; set; } = true;

        public bool CheckBoxEditable { get; set; }

        public object DefaultValue { get; set; }

        public List<SelectEntryItem> Options { get; set; }

        /// <summary>
        /// Defaults to true, so a date is shown with its time unless this is cleared.
        /// </summary>
        public bool ShowTime { get; set; } = true;

        public long? GroupRestriction { get; set; }
    }
}
