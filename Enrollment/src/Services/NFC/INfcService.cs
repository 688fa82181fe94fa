/*
 * Raises OnDeviceDetected with an NfcScanResult while listening; stopAfterDetection defaults to
 * true.
 */
using Enrollment.Models.NFC;
using System;

namespace Enrollment.Services.NFC
{
    public interface INfcService
    {
        event EventHandler<NfcScanResult> OnDeviceDetected;
        bool IsAvailable();
        void StartListening(bool stopAfterDetection = true);
        void StopListening();
    }
}
