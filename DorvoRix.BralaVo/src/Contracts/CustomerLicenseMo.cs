/*
 * License description with maximum and used counts as ints.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class CustomerLicenseMo
    {
        public string Description { get; set; }
        public int Max { get; set; }
        public int Used { get; set; }
    }
}
