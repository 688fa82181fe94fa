/*
 * Contract for NFC tags: write a BleConfig to a tag, with an optional reset, while reporting
 * PercentageDone and WriteStatus. It also reads the tag's active configuration.
 */
using Enrollment.Models.BLE;
using Enrollment.Models.NFC;
using DorvoRix.Services.Scanning;
using System.Threading.Tasks;

namespace Enrollment.Services.NFC
{
    public interface INfcConfigWriterService
    {
        double PercentageDone { get; }
        NfcWriteStatus WriteStatus { get; }
        Task<NfcWriteResponse> WriteConfigAsync(BleConfig configuration,
            INfcTag tag,
            bool resetRequired);
        Task<TagConfigInfo> GetActiveConfig(INfcTag tag);
    }
}
