/*
 * Request that names one message by id and carries nothing else.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class MessageChangeRequest
    {
        public long MessageId { get; set; }
    }
}
