/*
 * Identifies the task to delete by id.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TaskDeleteRequest
    {
        public long TaskId { get; set; }
    }
}
