/*
 * Three counters for open damages, overdue schedules and open transfers.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CostStockLocationOpenItemsSummaryMo
    {
        public long NrOpenDamages { get; set; }
        public long NrOverdueSchedules { get; set; }
        public long NrOpenTransfers { get; set; }
    }
}
