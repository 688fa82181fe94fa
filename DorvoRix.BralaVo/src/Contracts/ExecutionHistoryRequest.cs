namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Paged execution history; a null ScheduleId leaves executions unfiltered by schedule.
    /// </summary>
    public class ExecutionHistoryRequest : PagedRequest
    {
        //<summary>
        // Return executions only for the schedule with this id
        //</summary>
        public long? ScheduleId { get; set; }
    }
}
