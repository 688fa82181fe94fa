using DorvoRix.BralaVo.Contracts;
using DorvoRix.Models;

namespace Enrollment.Models
{
    /// <summary>
    /// A scanned tag code with what the server answered about it, or why it could not answer.
    /// </summary>
    public class TagScanResult : ScanResult
    {
        public TagInfoResponse TagInfoResponse { get; set; }

        public bool ShowError { get; set; }

        public bool ErrorOptionTransfer { get; set; }

        public bool NotFound { get; set; }

        public bool NoLocation { get; set; }

        public bool NoPermission { get; set; }

        public bool serverError { get; set; }

        public bool IsIxdalin { get; set; }
    }
}
