/*
 * Switches for time registration: autofill of site and comment, person creation and choice from a
 * list, EasyId, status suggestion, checkin, and view and edit rights over own and others'
 * identifications. Each stays false when absent from the JSON.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TimeConfigMo
    {
        public bool AutofillSite { get; set; }
        public bool AutofillComment { get; set; }
        public bool AllowCreatePerson { get; set; }
        public bool AllowChoosePersonFromList { get; set; }
        public bool EasyId { get; set; }
        public bool SuggestStatus { get; set; }
        public bool HasCheckin { get; set; }
        public bool AllowViewOwnIdentifications { get; set; }
        public bool AllowViewOtherIdentifications { get; set; }
        public bool AllowEditOwnIdentifications { get; set; }
        public bool AllowEditOtherIdentifications { get; set; }
    }
}
