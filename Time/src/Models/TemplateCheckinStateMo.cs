using System;
using DorvoRix.BralaVo.Contracts;

namespace Time.Models
{
    /// <summary>
    /// The state of a check-in and when it was reached.
    /// </summary>
    public class TemplateCheckinStateMo
    {
        public long? CheckinItemId { get; set; }
        public CheckinState CheckinState { get; set; }
        public string RszConfirmationCode { get; set; }
        public DateTime TimeIndicator { get; set; }
    }
}
