namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Color is a hex string with a leading hash, 6 or 8 characters long, so both opaque and alpha
    /// colors fit.
    /// </summary>
    public class EventStatus
    {
        //<summary>
        // Unique Identifier
        //</summary>
        public long Id { get; set; }

        //<summary>
        // Description of the event status
        //</summary>
        public string Description { get; set; }

        //<summary>
        // Hexadecimal color ( 6 or 8 characters long , including #)
        //</summary>
        public string Color { get; set; }
    }
}
