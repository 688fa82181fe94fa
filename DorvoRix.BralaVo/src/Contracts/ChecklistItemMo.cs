/*
 * One checklist item: label and description, input type, required flag, an optional order, default
 * value sources, selectable values and an optional group restriction.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class ChecklistItemMo
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public string Label { get; set; }
        public ChecklistInputType InputType { get; set; }
        public bool Required { get; set; }
        /// <summary>
        /// This is a nullable int, so an item may carry no order value at all.
        /// </summary>
        public int? Order { get; set; }
        public string DefaultValue { get; set; }
        public string DefaultEntityName { get; set; }
        public long? DefaultValueCustomFieldDefinitionId { get; set; }
        public List<ChecklistSelectItemMo> Values { get; set; }
        public long? GroupRestriction { get; set; }
        public List<CustomFieldDefaultValueMo> CustomFieldDefaultValues { get; set; }
    }
}
