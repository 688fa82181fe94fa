/*
 * Check-in submission: a token list, person name and identity strings, an employer VAT string, a
 * site id and a notification token string.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinRequest
    {
        public List<string> CheckinTokens { get; set; }
        public string EmployerVat { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Limosa { get; set; }
        public long SiteId { get; set; }
        public string SocialSecurityNumber { get; set; }
        public string NotificationToken { get; set; }
    }
}
