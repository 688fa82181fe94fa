/*
 * Holds a postal address with an optional coordinate and nullable matching, geocode and
 * maximum-speed values. The Refit serializer set up in ContainerExtensions leaves these out of
 * requests when they are null.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class Address
    {
        public string Street { get; set; }
        public string Number { get; set; }
        public string City { get; set; }
        public string Zip { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
        public Coordinate Coordinate { get; set; }
        public double? MatchingLevel { get; set; }
        public short? GeocodeLevel { get; set; }
        public int? MaximumSpeed { get; set; }
    }
}
