/*
 * Status with an id, a description and a color string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class StatusResponse
    {
        public long StatusId { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
    }
}
