using DorvoRix.Services.Scanning;

namespace Enrollment.Models.NFC
{
    /// <summary>
    /// A tag held to the phone's NFC reader.
    /// </summary>
    public class NfcScanResult
    {
        public INfcTag Tag { get; set; }
    }
}
