/*
 * Holds eleven boolean feature flags as settable properties and copies them all from a
 * TimeConfigMo in one call to SetTimeConfig.
 */
using DorvoRix.BralaVo.Contracts;

namespace Time.Services.Configuration
{
    public class TimeConfigService : ITimeConfigService
    {
        public bool AutofillSite { get; set; }
        public bool AutofillComment { get; set; }
        public bool AllowCreatePerson { get; set; }
        public bool AllowChoosePersonFromList { get; set; }
        public bool EasyId { get; set; }
        public bool HasCheckin { get; set; }
        public bool SuggestStatus { get; set; }
        public bool AllowViewOwnIdentifications { get; set; }
        public bool AllowViewOtherIdentifications { get; set; }
        public bool AllowEditOwnIdentifications { get; set; }
        public bool AllowEditOtherIdentifications { get; set; }

        public void SetTimeConfig(TimeConfigMo config)
        {
            // A null config is ignored, so every flag keeps its previous value (false if never
            // set) instead of being reset.
            if (config != null)
            {
                AutofillSite = config.AutofillSite;
                AutofillComment = config.AutofillComment;
                AllowCreatePerson = config.AllowCreatePerson;
                AllowChoosePersonFromList = config.AllowChoosePersonFromList;
                EasyId = config.EasyId;
                HasCheckin = config.HasCheckin;
                SuggestStatus = config.SuggestStatus;
                AllowViewOwnIdentifications = config.AllowViewOwnIdentifications;
                AllowViewOtherIdentifications = config.AllowViewOtherIdentifications;
                AllowEditOwnIdentifications = config.AllowEditOwnIdentifications;
                AllowEditOtherIdentifications = config.AllowEditOtherIdentifications;
            }
        }
    }
}
