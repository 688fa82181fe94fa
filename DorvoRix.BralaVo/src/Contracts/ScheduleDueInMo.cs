/*
 * Pairs an amount with a RepetitionType to express a due-in span.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ScheduleDueInMo
    {
        public long Amount { get; set; }
        public RepetitionType Type { get; set; }
    }
}
