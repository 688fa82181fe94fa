namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// ReadOnly marks filters applied by an application token.
    /// </summary>
    public class LiveTrackingFilterMo
    {
        //<summary>
        // Id of the LiveTrackingFilterMo
        //</summary>
        public long Id { get; set; }

        //<summary>
        //Title of the filter as it appears on the web app
        //</summary>
        public string Description { get; set; }

        //<summary>
        // True if the live filter flagged as default
        //</summary>
        public bool DefaultFilter { get; set; }

        //<summary>
        // True if the filter is a filter applied by an application token
        //</summary>
        public bool ReadOnly { get; set; }
    }
}
