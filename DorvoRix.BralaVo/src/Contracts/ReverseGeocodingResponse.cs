namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Address found for the coordinate of a ReverseGeocodingRequest.
    /// </summary>
    public class ReverseGeocodingResponse
    {
        public string FormattedAddress { get; set; }
    }
}
