/*
 * Converts checklist items and custom field models into dynamic entry views, and converts
 * filled-in entries back into the models that get saved. The two ToDynamicEntry overloads fill a
 * DynamicEntryConfigModel with id, type, title, options and a default value, then pass it to
 * DynamicEntryFactory. The private GetDefaultValue helpers pick the starting value, wrapping
 * location, unit and person references in an EntitySummaryMo. In the other direction, an entry's
 * Value is put into the ExecutionChecklistItemMo field that matches its input type, or saved as a
 * string in a CustomFieldSaveMo.
 */
using System.Collections.Generic;
using System.Linq;
using Enrollment.CustomComponents.DynamicEntry;
using Enrollment.Models;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.Utils;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Enrollment.Extensions
{
    public static class DynamicEntryExtensions
    {
        public static View ToDynamicEntry(this ChecklistItemMo checklistItem, DynamicEntryConfigModel config = null)
        {
            // A config passed in by the caller is reused: its id, type, title, required flag,
            // default and options are overwritten, and any other settings it already holds are
            // kept.
            config ??= new DynamicEntryConfigModel();

            config.Id = checklistItem.Id;
            config.Type = checklistItem.InputType.ToInputTypeEnum();
            config.Title = checklistItem.Description;
            config.Required = checklistItem.Required;
            config.DefaultValue = checklistItem.GetDefaultValue();
            // Each option keeps the raw label as its Value and shows the translated label, falling
            // back to the raw label when there is no translation; a null Values list leaves
            // Options null.
            config.Options = checklistItem.Values?.Select(mo => new SelectEntryItem
            {
                Value = mo.Label,
                Text = mo.TranslatedLabel ?? mo.Label
            }).ToList();

            return DynamicEntryFactory.NewDynamicEntry(config);
        }

        public static ExecutionChecklistItemMo ToExecutionChecklistItemMo(this DynamicEntry dynamicEntry)
        {
            var executionItem = new ExecutionChecklistItemMo
            {
                InputType = dynamicEntry.InputType.ToChecklistInputType(),
                ChecklistItemId = dynamicEntry.Id
            };

            // An entry without a value still produces an item with its input type and checklist
            // item id set, just with no value field filled.
            if (dynamicEntry.Value == null)
                return executionItem;

            // Each case casts Value to the runtime type that kind of entry holds: bool for
            // checkbox, string for text and numeric, long for date and the entity kinds.
            switch (dynamicEntry.InputType.ToChecklistInputType())
            {
                case ChecklistInputType.CHECKBOX:
                    executionItem.BooleanValue = (bool)dynamicEntry.Value;
                    return executionItem;

                case ChecklistInputType.SELECT:
                    executionItem.SelectValue = dynamicEntry.Value.ToString();
                    return executionItem;

                case ChecklistInputType.TEXT:
                    executionItem.StringValue = (string)dynamicEntry.Value;
                    return executionItem;

                case ChecklistInputType.NUMERIC:
                    // Numeric entries hold their value as text, so it is parsed here into a
                    // double.
                    executionItem.NumericValue = double.Parse((string)dynamicEntry.Value);
                    return executionItem;

                case ChecklistInputType.DATE:
                    // Date entries hold a long, which DateTimeConverter turns into a DateTime.
                    executionItem.DateValue = DateTimeConverter.ToDateTime((long)dynamicEntry.Value);
                    return executionItem;

                // All three entity kinds store the selected entity's id as a long in the same
                // EntityId field.
                case ChecklistInputType.LOCATION:
                case ChecklistInputType.UNIT:
                case ChecklistInputType.PERSON:
                    executionItem.EntityId = (long)dynamicEntry.Value;
                    return executionItem;

                default:
                    // Any input type not listed above throws instead of producing an item with no
                    // value.
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Unlike the checklist overload, this one always builds a new config and takes editability
        /// and time display from its arguments.
        /// </summary>
        public static View ToDynamicEntry(this CustomFieldMo field, bool showTime = true, bool editable = true)
        {
            var config = new DynamicEntryConfigModel
            {
                Id = field.DefinitionId,
                Type = field.FieldType.ToInputTypeEnum(),
                Title = field.DefinitionName,
                Required = field.Required,
                Editable = editable,
                Options = field.SelectItems?.Select(mo => new SelectEntryItem
                {
                    Value = mo.Label,
                    Text = mo.TranslatedLabel ?? mo.Label
                }).ToList(),
                ShowTime = showTime,
                GroupRestriction = field.GroupRestriction,
                DefaultValue = field.GetDefaultValue()
            };

            return DynamicEntryFactory.NewDynamicEntry(config);
        }

        private static object GetDefaultValue(this ChecklistItemMo item)
        {
            // Entity-reference types get an EntitySummaryMo, so the entry can show a name next to
            // the id; every other type passes the raw DefaultValue through unchanged.
            return item.InputType switch
            {
                ChecklistInputType.LOCATION => GetDefaultValueForEntityEntry(item),
                ChecklistInputType.UNIT => GetDefaultValueForEntityEntry(item),
                ChecklistInputType.PERSON => GetDefaultValueForEntityEntry(item),
                _ => item.DefaultValue
            };
        }

        private static object GetDefaultValue(this CustomFieldMo field)
        {
            // A saved value takes priority over the definition's default, and an empty string
            // counts as no saved value.
            var value = string.IsNullOrEmpty(field.Value) ? field.DefaultValue : field.Value;
            // Multi-select values are stored as a JSON array and deserialized into a collection;
            // with no saved value, the default string is returned as it is.
            return field.FieldType switch
            {
                CustomFieldTypeMo.UNIT => GetDefaultValueForEntityEntry(field),
                CustomFieldTypeMo.PERSON => GetDefaultValueForEntityEntry(field),
                CustomFieldTypeMo.LOCATION => GetDefaultValueForEntityEntry(field),
                CustomFieldTypeMo.MULTI_SELECT => string.IsNullOrEmpty(field.Value) ? value : JsonConvert.DeserializeObject<ICollection<object>>(field.Value),
                _ => value
            };
        }

        private static object GetDefaultValueForEntityEntry(this ChecklistItemMo item)
        {
            // Example: a DefaultValue of "42" becomes an EntitySummaryMo with Id 42 and
            // DefaultEntityName as its description.
            if (item.DefaultValue == null) return null;

            return new EntitySummaryMo
            {
                Id = System.Convert.ToInt64(item.DefaultValue),
                Description = item.DefaultEntityName
            };
        }

        private static object GetDefaultValueForEntityEntry(this CustomFieldMo field)
        {
            // An entity id already chosen for this field takes priority over the definition's
            // default entity id.
            var id = field.EntityId ?? field.DefaultEntityId;
            if (id == null)
            {
                // With no id at all, a plain string (the saved value or the default) is returned
                // instead of a summary.
                return !string.IsNullOrEmpty(field.Value) ? field.Value : field.DefaultValue;
            }

            // The description follows the same rule: the saved value if present, otherwise the
            // default, paired with the resolved id.
            return new EntitySummaryMo
            {
                Description = !string.IsNullOrEmpty(field.Value) ? field.Value : field.DefaultValue,
                Id = id.Value
            };
        }

        public static CustomFieldSaveMo ToCustomFieldSaveMo(this DynamicEntry dynamicEntry)
        {
            // A null entry gives back null instead of throwing.
            if (dynamicEntry == null)
                return null;

            // The value is stored as text through ToString, and stays null when the entry has no
            // value.
            return new CustomFieldSaveMo
            {
                Value = dynamicEntry.Value?.ToString(),
                CustomFieldDefinitionId = dynamicEntry.Id
            };
        }
    }
}
