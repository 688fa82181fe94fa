/*
 * Wraps a platform NFC tag object and its Uuid, with connect, disconnect, capability checks and
 * async byte transceive.
 */
using System.Threading.Tasks;

namespace DorvoRix.Services.Scanning
{
    public interface INfcTag
    {
        object NativeTag { get; set; }
        string Uuid { get; set; }

        bool CanWriteConfig();
        bool IsIsoDep();
        bool IsConnected();
        Task<bool> ConnectAsync();
        bool Disconnect();
        Task<byte[]> TransceiveAsync(byte[] payload);
    }
}
