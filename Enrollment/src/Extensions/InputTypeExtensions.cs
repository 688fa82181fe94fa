/*
 * Converts between three enum families: checklist input kinds, generic input kinds and custom
 * field kinds. Checklist and generic kinds convert both ways, while custom field kinds convert
 * only into generic kinds. The two directions are not mirror images: InputTypeEnum.NUMERIC becomes
 * checklist NUMERIC and comes back as Decimal, so a round trip starting from a generic kind can
 * change the value. The generic kinds SELECT, MULTI_SELECT, UNIT, PERSON and Fence have no arm in
 * ToChecklistInputType. A custom SELECT field therefore converts to a generic kind but then throws
 * ArgumentOutOfRangeException on the way to a checklist kind.
 */
using System;
using DorvoRix.Enums;
using DorvoRix.Exceptions;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Extensions
{
    /// <summary>
    /// Each method is a single switch expression with no shared state, so the methods can be called
    /// in any order and from any thread.
    /// </summary>
    public static class InputTypeExtensions
    {
        /// <summary>
        /// ChecklistInputType.NUMERIC maps to Decimal, not Number, so a checklist number converts
        /// back and forth as Decimal.
        /// </summary>
        public static InputTypeEnum ToInputTypeEnum(this ChecklistInputType checklistInputType) => checklistInputType switch
        {
            ChecklistInputType.TEXT => InputTypeEnum.TEXT,
            ChecklistInputType.ATTACHMENT => InputTypeEnum.IMAGE,
            ChecklistInputType.File => InputTypeEnum.File,
            ChecklistInputType.NUMERIC => InputTypeEnum.Decimal,
            ChecklistInputType.CHECKBOX => InputTypeEnum.BOOLEAN,
            ChecklistInputType.Header => InputTypeEnum.Header,
            ChecklistInputType.HeaderAll => InputTypeEnum.HeaderAll,
            ChecklistInputType.RowTemplate => InputTypeEnum.RowTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(checklistInputType), checklistInputType, null)
        };

        /// <summary>
        /// NUMERIC and Decimal both become NUMERIC. DateTime and Guid have no checklist kind and
        /// throw NoCorrespondingEnumValueException; only unlisted values throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ChecklistInputType ToChecklistInputType(this InputTypeEnum inputTypeEnum) => inputTypeEnum switch
        {
            InputTypeEnum.TEXT => ChecklistInputType.TEXT,
            InputTypeEnum.NUMERIC => ChecklistInputType.NUMERIC,
            InputTypeEnum.DATE => throw new NoCorrespondingEnumValueException(nameof(inputTypeEnum), inputTypeEnum),
            InputTypeEnum.BOOLEAN => ChecklistInputType.CHECKBOX,
            InputTypeEnum.IMAGE => ChecklistInputType.ATTACHMENT,
            InputTypeEnum.Decimal => ChecklistInputType.NUMERIC,
            InputTypeEnum.Guid => throw new NoCorrespondingEnumValueException(nameof(inputTypeEnum), inputTypeEnum),
            InputTypeEnum.File => ChecklistInputType.File,
            InputTypeEnum.Header => ChecklistInputType.Header,
            InputTypeEnum.HeaderAll => ChecklistInputType.HeaderAll,
            InputTypeEnum.RowTemplate => ChecklistInputType.RowTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(inputTypeEnum), inputTypeEnum, null)
        };

        /// <summary>
        /// Unlike the checklist path, NUMERIC stays NUMERIC here; an attachment field becomes IMAGE and a
        /// location field Fence, the kinds the entry factory and the entity search take.
        /// </summary>
        public static InputTypeEnum ToInputTypeEnum(this CustomFieldTypeMo customFieldTypeMo) => customFieldTypeMo switch
        {
            CustomFieldTypeMo.TEXT => InputTypeEnum.TEXT,
            CustomFieldTypeMo.NUMERIC => InputTypeEnum.NUMERIC,
            CustomFieldTypeMo.DATE => InputTypeEnum.DATE,
            CustomFieldTypeMo.BOOLEAN => InputTypeEnum.BOOLEAN,
            CustomFieldTypeMo.ATTACHMENT => InputTypeEnum.IMAGE,
            CustomFieldTypeMo.Decimal => InputTypeEnum.Decimal,
            CustomFieldTypeMo.Guid => InputTypeEnum.Guid,
            CustomFieldTypeMo.File => InputTypeEnum.File,
            CustomFieldTypeMo.Header => InputTypeEnum.Header,
            CustomFieldTypeMo.HeaderAll => InputTypeEnum.HeaderAll,
            CustomFieldTypeMo.RowTemplate => InputTypeEnum.RowTemplate,
            CustomFieldTypeMo.SELECT => InputTypeEnum.SELECT,
            CustomFieldTypeMo.MULTI_SELECT => InputTypeEnum.MULTI_SELECT,
            CustomFieldTypeMo.UNIT => InputTypeEnum.UNIT,
            CustomFieldTypeMo.PERSON => InputTypeEnum.PERSON,
            CustomFieldTypeMo.LOCATION => InputTypeEnum.Fence,
            _ => throw new ArgumentOutOfRangeException(nameof(customFieldTypeMo), customFieldTypeMo, null)
        };
    }
}
