/*
 * Tool record of four strings: tool name, serial number, bare tool number and identifier.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class IxdalinToolMo
    {
        public string ToolName { get; set; }
        public string SerialNumber { get; set; }
        public string BareToolNumber { get; set; }
        public string Identifier { get; set; }
    }
}
