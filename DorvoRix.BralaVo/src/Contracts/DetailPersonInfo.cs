/*
 * Contact strings for a person: telephone, email, employee number and current asset.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class DetailPersonInfo
    {
        public string Telephone { get; set; }
        public string Email { get; set; }
        public string EmployeeNumber { get; set; }
        public string CurrentAsset { get; set; }
    }
}
