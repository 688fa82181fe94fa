namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Month runs 1 to 12 and Year is the full four-digit year.
    /// </summary>
    public class MonthDetailRequest
    {
        //<summary>
        // Which month to display data for? (1 to 12)
        //</summary>
        public int Month { get; set; }

        //<summary>
        // Which person should the month details be shown for?
        //</summary>
        public long PersonId { get; set; }

        //<summary>
        // Which year to display data for? (yyyy)
        //</summary>
        public int Year { get; set; }
    }
}
