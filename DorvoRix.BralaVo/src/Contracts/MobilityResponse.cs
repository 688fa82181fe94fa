/*
 * Wraps a single mobility result as its only property.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class MobilityResponse
    {
        public MobilityResult Result { get; set; }
    }
}
