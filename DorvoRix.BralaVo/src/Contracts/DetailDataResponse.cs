/*
 * Per-person list of DayHoursMo entries with names and total figures. Unlike DayDetailResponse, it
 * has no overtime total.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class DetailDataResponse
    {
        public List<DayHoursMo> Data { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public long PersonId { get; set; }
        public double TotalMobilityDistance { get; set; }
        public double TotalMobilityHours { get; set; }
        public double TotalPauseHours { get; set; }
        public double TotalWorkHours { get; set; }
    }
}
