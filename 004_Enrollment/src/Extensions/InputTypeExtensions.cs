using System;
using DorvoRix.Enums;
using DorvoRix.Exceptions;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Extensions
{
    /// <summary>
    /// Conversions between checklist, custom-field and shared input kinds.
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
            ChecklistInputType.NUMERIC => InputTypeEnum.Decimal,
            ChecklistInputType.CHECKBOX => InputTypeEnum.BOOLEAN,
            _ => throw new ArgumentOutOfRangeException(nameof(checklistInputType), checklistInputType, null)
        };

        /// <summary>
        /// NUMERIC and Decimal both become NUMERIC. DateTime, Guid and the header kinds have no checklist kind and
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
            InputTypeEnum.File => ChecklistInputType.ATTACHMENT,
            InputTypeEnum.Header => throw new NoCorrespondingEnumValueException(nameof(inputTypeEnum), inputTypeEnum),
            InputTypeEnum.HeaderAll => throw new NoCorrespondingEnumValueException(nameof(inputTypeEnum), inputTypeEnum),
            InputTypeEnum.RowTemplate => throw new NoCorrespondingEnumValueException(nameof(inputTypeEnum), inputTypeEnum),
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
            CustomFieldTypeMo.SELECT => InputTypeEnum.SELECT,
            CustomFieldTypeMo.MULTI_SELECT => InputTypeEnum.MULTI_SELECT,
            CustomFieldTypeMo.UNIT => InputTypeEnum.UNIT,
            CustomFieldTypeMo.PERSON => InputTypeEnum.PERSON,
            CustomFieldTypeMo.LOCATION => InputTypeEnum.Fence,
            _ => throw new ArgumentOutOfRangeException(nameof(customFieldTypeMo), customFieldTypeMo, null)
        };
    }
}
