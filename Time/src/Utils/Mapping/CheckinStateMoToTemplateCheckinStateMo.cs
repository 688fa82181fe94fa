/*
 * Copies the check-in item id, state, confirmation code and time indicator onto a template object.
 * A passed target is reused; otherwise a new one is created.
 */
using DorvoRix.BralaVo.Contracts;
using Time.Models;

namespace Time.Utils.Mapping
{
    public class CheckinStateMoToTemplateCheckinStateMo : IMapper<CheckinStateMo, TemplateCheckinStateMo>
    {
        public TemplateCheckinStateMo Map(CheckinStateMo from, TemplateCheckinStateMo to = null)
        {
            if (to == null)
                to = new TemplateCheckinStateMo();

            to.CheckinItemId = from.CheckinItemId;
            to.CheckinState = from.CheckinState;
            to.RszConfirmationCode = from.RszConfirmationCode;
            to.TimeIndicator = from.TimeIndicator;

            return to;
        }
    }
}
