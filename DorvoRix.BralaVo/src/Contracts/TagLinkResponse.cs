/*
 * Link outcome: a success flag, a failure reason and remark text.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TagLinkResponse
    {
        public bool Success { get; set; }
        public LinkFailureReason Reason { get; set; }
        public string Remark { get; set; }
    }
}
