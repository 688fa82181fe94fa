/*
 * Activation of a scanned tag: scan type and value, an optional device id, the activation time via
 * MyDateTimeConverter, and a TnsCrc string.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class TagActivationRequest
    {
        public AssetInfoScanType ScanType { get; set; }
        public string ScanValue { get; set; }

        public long? DeviceId { get; set; }

        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime ActivatedTimestamp { get; set; }

        public string TnsCrc { get; set; }
    }
}
