/*
 * Lightweight schedule reference holding only id and title.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ScheduleSummaryMo
    {
        public long   Id    { get; set; }
        public string Title { get; set; }
    }
}
