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
        /// ChecklistInputType.Number maps to Decimal, not Number, so a checklist number converts
        /// back and forth as Decimal.
        /// </summary>
        public static InputTypeEnum ToInputTypeEnum(this ChecklistInputType checklistInputType) => checklistInputType switch
        {
            ChecklistInputType.Text => InputTypeEnum.Text,
            ChecklistInputType.Picture => InputTypeEnum.Image,
            ChecklistInputType.File => InputTypeEnum.File,
            ChecklistInputType.Number => InputTypeEnum.Decimal,
            ChecklistInputType.YesNo => InputTypeEnum.Bool,
            ChecklistInputType.Header => InputTypeEnum.Header,
            ChecklistInputType.HeaderAll => InputTypeEnum.HeaderAll,
            ChecklistInputType.RowTemplate => InputTypeEnum.RowTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(checklistInputType), checklistInputType, null)
        };

        /// <summary>
        /// Number and Decimal both become Number. DateTime and Guid have no checklist kind and
        /// throw NoCorrespondingEnumValueException; only unlisted values throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static ChecklistInputType ToChecklistInputType(this InputTypeEnum inputTypeEnum) => inputTypeEnum switch
        {
            InputTypeEnum.Text => ChecklistInputType.Text,
            InputTypeEnum.Number => ChecklistInputType.Number,
            InputTypeEnum.DateTime => throw new NoCorrespondingEnumValueException(nameof(inputTypeEnum), inputTypeEnum),
            InputTypeEnum.Bool => ChecklistInputType.YesNo,
            InputTypeEnum.Image => ChecklistInputType.Picture,
            InputTypeEnum.Decimal => ChecklistInputType.Number,
            InputTypeEnum.Guid => throw new NoCorrespondingEnumValueException(nameof(inputTypeEnum), inputTypeEnum),
            InputTypeEnum.File => ChecklistInputType.File,
            InputTypeEnum.Header => ChecklistInputType.Header,
            InputTypeEnum.HeaderAll => ChecklistInputType.HeaderAll,
            InputTypeEnum.RowTemplate => ChecklistInputType.RowTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(inputTypeEnum), inputTypeEnum, null)
        };

        /// <summary>
        /// Unlike the checklist path, Number stays Number here, and DateTime and Guid are kept.
        /// </summary>
        public static InputTypeEnum ToInputTypeEnum(this CustomFieldTypeMo customFieldTypeMo) => customFieldTypeMo switch
        {
            CustomFieldTypeMo.Text => InputTypeEnum.Text,
            CustomFieldTypeMo.Number => InputTypeEnum.Number,
            CustomFieldTypeMo.DateTime => InputTypeEnum.DateTime,
            CustomFieldTypeMo.Checkbox => InputTypeEnum.Bool,
            CustomFieldTypeMo.Picture => InputTypeEnum.Image,
            CustomFieldTypeMo.Decimal => InputTypeEnum.Decimal,
            CustomFieldTypeMo.Guid => InputTypeEnum.Guid,
            CustomFieldTypeMo.File => InputTypeEnum.File,
            CustomFieldTypeMo.Header => InputTypeEnum.Header,
            CustomFieldTypeMo.HeaderAll => InputTypeEnum.HeaderAll,
            CustomFieldTypeMo.RowTemplate => InputTypeEnum.RowTemplate,
            _ => throw new ArgumentOutOfRangeException(nameof(customFieldTypeMo), customFieldTypeMo, null)
        };
    }
}
