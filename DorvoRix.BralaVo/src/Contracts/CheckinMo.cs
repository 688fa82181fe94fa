/*
 * Pairs a check-in site with its check-in state object.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinMo
    {
        public CheckinSite CheckinSite { get; set; }
        public CheckinStateMo CheckinState { get; set; }
    }
}
