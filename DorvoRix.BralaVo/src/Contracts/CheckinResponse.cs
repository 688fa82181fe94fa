/*
 * Check-in result: an optional item id, an ImmediateCheckinState value and a confirmation code
 * string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinResponse
    {
        public long? CheckinItemId { get; set; }
        public ImmediateCheckinState CheckinState { get; set; }
        public string RszConfirmationCode { get; set; }
    }
}
