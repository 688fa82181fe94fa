/*
 * Pairs a person's checkin identification with its checkin state.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TimeCheckinStateMo
    {
        public PersonCheckinIdentificationMo Person { get; set; }
        public CheckinStateMo CheckinState { get; set; }
    }
}
