/*
 * Result of an identification: optional identification id, the person and the checkin response.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TimeIdentificationResponse
    {
        public long? IdentificationId { get; set; }
        public PersonIdentificationMo Person { get; set; }
        public CheckinResponse CheckinResponse { get; set; }
    }
}
