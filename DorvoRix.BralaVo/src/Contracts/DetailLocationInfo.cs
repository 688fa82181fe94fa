/*
 * Location geometry as a GeoJSON string, with a point flag and an optional buffer.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class DetailLocationInfo
    {
        public bool Point { get; set; }
        public string GeoJson { get; set; }
        public int? Buffer { get; set; }
    }
}
