using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;

namespace DorvoRix.Services.Scanning.ACR
{
    public interface IRalnonoReaderService
    {
        bool IsAvailable();

        /// <summary>
        /// Scan for nearby ACR reader
        /// </summary>
        Task<List<IRalnonoReader>> Scan();
    }
}
