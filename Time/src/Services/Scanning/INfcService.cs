/*
 * Starts and stops NFC listening, and holds a callback that takes a scanned string value.
 */
using System;

namespace Time.Services.Scanning
{
    public interface INfcService
    {
        Action<string> NFCScanAction { get; set; }
        void InitNFCListener();
        void StopNFCListener();
    }
}
