/*
 * Minimal project reference pairing a numeric id with its code.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class ProjectMo
    {
        public string Code { get; set; }
        public long Id { get; set; }
    }
}
