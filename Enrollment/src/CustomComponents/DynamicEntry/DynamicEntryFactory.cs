/*
 * Turns a DynamicEntryConfigModel into the Xamarin.Forms input control that matches its Type. Each
 * control's constructor receives the shared config fields: id, title, required, editable,
 * checkbox-editable and default value. Only the boolean and date branches convert the default
 * value first; the other branches pass it on as given. A static method does the dispatch, and an
 * instance helper converts a DateTime to epoch milliseconds.
 */
using System;
using Enrollment.Models;
using DorvoRix.Enums;
using Xamarin.Forms;

namespace Enrollment.CustomComponents.DynamicEntry
{
    public class DynamicEntryFactory
    {
        /// <summary>
        /// Builds a new control on each call; a null config throws NullReferenceException as soon
        /// as Type is read.
        /// </summary>
        public static View NewDynamicEntry(DynamicEntryConfigModel config)
        {
            // Any Type not listed below reaches the default branch, which throws
            // ArgumentOutOfRangeException instead of returning a control.
            switch (config.Type)
            {
                case InputTypeEnum.BOOLEAN:
                    {
                        // The default value may arrive as a real bool or as text; any other type,
                        // such as a number, leaves it false.
                        var defaultValue = false;
                        
                        switch (config.DefaultValue)
                        {
                            case null:
                                break;
                            case bool value:
                                defaultValue = value;
                                break;
                            case string s:
                                // TryParse ignores case and surrounding whitespace, so " TRUE "
                                // gives true, while text it cannot parse sets res to false and no
                                // exception escapes.
                                bool.TryParse(s, out var res);
                                defaultValue = res;
                                break;
                        }

                        return new CheckboxEntry(config.Id, config.Type, config.Title, config.Required,
                            config.Editable,
                            config.CheckBoxEditable,defaultValue);
                    }
                case InputTypeEnum.SELECT:
                    return new SelectEntry(config.Id, config.Type, config.Title, config.Required,
                        config.Editable, config.Options, config.DefaultValue,
                        config.CheckBoxEditable);
                case InputTypeEnum.TEXT:
                    return new TextEntry(config.Id, config.Type, config.Title, config.Required,
                        config.Editable, config.CheckBoxEditable, config.DefaultValue);
                case InputTypeEnum.NUMERIC:
                    return new NumericEntry(config.Id, config.Type, config.Title, config.Required,
                        config.Editable, config.CheckBoxEditable, config.DefaultValue);
                case InputTypeEnum.DATE:
                {
                    if (config.DefaultValue != null)
                    {
                        // Dates are handed on as a long. Text like "86400000" is parsed and
                        // written back into config, so the caller's model holds the long
                        // afterwards. Non-numeric text makes long.Parse throw FormatException, and
                        // other non-null types pass through unchanged.
                        if (config.DefaultValue is string text)
                        {
                            config.DefaultValue = long.Parse(text);
                        }
                    }

                    return new DateEntry(config.Id, config.Type, config.Title, config.Required,
                        config.Editable, config.CheckBoxEditable, config.DefaultValue,
                        config.ShowTime);
                }
                // UNIT, PERSON, Fence (a location), USER, OBSERVER and PROJECT share one control,
                // which tells them apart only by the Type passed in.
                case InputTypeEnum.UNIT:
                case InputTypeEnum.PERSON:
                case InputTypeEnum.Fence:
                case InputTypeEnum.USER:
                    return new EntityEntry(config.Id, config.Type, config.Title, config.Required, config.Editable,
                        config.CheckBoxEditable, config.DefaultValue, config.GroupRestriction);
                
                case InputTypeEnum.OBSERVER:
                    return new EntityEntry(config.Id, config.Type, config.Title, config.Required, config.Editable,
                        config.CheckBoxEditable, config.DefaultValue, config.GroupRestriction);
                case InputTypeEnum.PROJECT:
                    return new EntityEntry(config.Id, config.Type, config.Title, config.Required, config.Editable,
                        config.CheckBoxEditable, config.DefaultValue, config.GroupRestriction);
                case InputTypeEnum.PROCEDURE:
                    return null;
                case InputTypeEnum.MULTI_SELECT:
                    return new MultiSelectEntry(config.Id, config.Type, config.Title, config.Required, config.Editable,
                        config.Options, config.CheckBoxEditable, config.DefaultValue);
                case InputTypeEnum.IMAGE:
                    return new AttachmentEntry(config.Id, config.Type, config.Title, config.Required, config.Editable,
                        config.CheckBoxEditable, config.DefaultValue);
                case InputTypeEnum.VIDEOS:
                    return new AttachmentsEntry(config.Id, config.Type, config.Title, config.Required, config.Editable,
                        config.CheckBoxEditable, config.DefaultValue);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public long GetDateTimeAsLong(System.DateTime dateTime)
        {
            // Counts milliseconds since the Unix epoch, so 1970-01-02 00:00 gives 86,400,000. The
            // subtraction compares raw ticks, so the input's Kind is not converted to UTC first,
            // and the cast to long drops any fractional millisecond.
            return (long) (dateTime - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc))
                .TotalMilliseconds;
        }
    }
}
