/*
 * Holds an NFC tag and a BLE device; Disconnect takes a source string.
 */
using Plugin.BLE.Abstractions.Contracts;

namespace DorvoRix.Services.Scanning.ACR
{
    public interface IRalnonoReader
    {
        INfcTag Tag { get; set; }
        IDevice Device { get; set; }

        void Connect();
        void Disconnect(string source);
    }
}
