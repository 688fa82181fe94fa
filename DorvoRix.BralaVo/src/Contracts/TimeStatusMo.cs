/*
 * Time status with an id, a description and a color string.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class TimeStatusMo
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
    }
}
