/*
 * Request body wrapping one coordinate for a reverse-geocoding lookup.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ReverseGeocodingRequest
    {
        public Coordinate Coordinate { get; set; }
    }
}
