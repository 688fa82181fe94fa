/*
 * Paged request filtering upcoming schedules by a repetition given as a string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ScheduleNextDueRequest : PagedRequest
    {
        public string Repetition { get; set; }
    }
}
