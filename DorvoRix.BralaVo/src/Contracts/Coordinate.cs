/*
 * A point given as double longitude and latitude; both read 0 when unset.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class Coordinate
    {
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }
}
