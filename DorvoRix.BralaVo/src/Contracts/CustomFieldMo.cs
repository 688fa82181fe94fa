/*
 * Custom field for display or editing: definition id and name, default and current values,
 * optional entity and file references, type, order, required flag, select items and group
 * restriction.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CustomFieldMo
    {
        public long DefinitionId { get; set; }
        public string DefinitionName { get; set; }
        public string DefaultValue { get; set; }
        public string Value { get; set; }
        public long? EntityId { get; set; }
        public string FileName { get; set; }
        public CustomFieldTypeMo FieldType { get; set; }
        /// <summary>
        /// Order is a nullable short here, while ChecklistItemMo uses a nullable int.
        /// </summary>
        public short? Order { get; set; }
        public bool Required { get; set; }
        public List<CustomFieldSelectItemMo> SelectItems { get; set; }
        public long? GroupRestriction { get; set; }
        public long? DefaultEntityId { get; set; }
        public string DefaultFileName { get; set; }
    }
}
