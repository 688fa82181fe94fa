/*
 * Holds boolean feature switches such as autofill, person creation, choosing a person from a list,
 * check-in and status suggestion. SetTimeConfig takes a TimeConfigMo to set them together.
 */
using DorvoRix.BralaVo.Contracts;

namespace Time.Services.Configuration
{
    public interface ITimeConfigService
    {
        bool AutofillSite { get; set; }

        bool AutofillComment { get; set; }

        bool AllowCreatePerson { get; set; }

        bool AllowChoosePersonFromList { get; set; }

        bool EasyId { get; set; }

        bool HasCheckin { get; set; }

        bool SuggestStatus { get; set; }

        /// <summary>
        /// These four switches form a grid: view or edit, crossed with own or other
        /// identifications.
        /// </summary>
        bool AllowViewOwnIdentifications { get; set; }
        bool AllowViewOtherIdentifications { get; set; }
        bool AllowEditOwnIdentifications { get; set; }
        bool AllowEditOtherIdentifications { get; set; }

        void SetTimeConfig(TimeConfigMo config);
    }
}
