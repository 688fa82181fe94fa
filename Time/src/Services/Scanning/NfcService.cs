/*
 * Listens for NFC tags through the CrossNFC API and passes each tag's serial number to
 * NFCScanAction. InitNFCListener attaches the handler and starts listening, and StopNFCListener
 * stops it. Each call is skipped when NFC is unsupported, unavailable or disabled. Scans that
 * follow each other within one second are dropped.
 */
using System;
using Plugin.NFC;
using Time.Utils;

namespace Time.Services.Scanning
{
    public class NfcService : INfcService
    {
        private byte[] lastScannedValue;
        private DateTime lastScannedTime;

        public Action<string> NFCScanAction { get; set; }

        public void InitNFCListener()
        {
            try
            {
                if (CrossNFC.IsSupported && CrossNFC.Current.IsAvailable && CrossNFC.Current.IsEnabled)
                {
                    // The handler is removed and listening stopped before re-adding, so calling
                    // InitNFCListener again does not attach the handler twice and dispatch each
                    // tag twice.
                    CrossNFC.Current.OnMessageReceived -= OnNFCReceived;
                    CrossNFC.Current.StopListening();

                    CrossNFC.Current.OnMessageReceived += OnNFCReceived;
                    NfcStartListening();
                }
            }
            catch (PlatformNotSupportedException) { }
            catch (Exception) { }
        }
        private void NfcStartListening()
        {
            try
            {
                if (CrossNFC.IsSupported && CrossNFC.Current.IsAvailable && CrossNFC.Current.IsEnabled)
                {
                    CrossNFC.Current.StartListening();
                }
            }
            catch (PlatformNotSupportedException) { }
            catch (Exception) { }
        }
        public void StopNFCListener()
        {
            try
            {
                if (CrossNFC.IsSupported && CrossNFC.Current.IsAvailable && CrossNFC.Current.IsEnabled)
                {
                    CrossNFC.Current.StopListening();
                }
            }
            catch (PlatformNotSupportedException) { }
            catch (Exception) { }
        }

        private void OnNFCReceived(Plugin.NFC.ITagInfo tagInfo)
        {
            // Tags with an empty identifier are ignored.
            if (tagInfo != null && tagInfo.Identifier.Length > 0)
            {
                var now = DateTime.Now;
                // Each suppressed scan also moves lastScannedTime forward. A tag read every 0.5 s
                // for several seconds therefore dispatches only its first read.
                if ((now - lastScannedTime).TotalSeconds < 1)
                {
                    lastScannedTime = now;
                    return;
                }
                lastScannedValue = tagInfo.Identifier;
                lastScannedTime = now;

                DispatchNFCScan(tagInfo.SerialNumber);
            }
        }

        private void DispatchNFCScan(string value)
        {
            NFCScanAction?.Invoke(value);
        }
    }


}
