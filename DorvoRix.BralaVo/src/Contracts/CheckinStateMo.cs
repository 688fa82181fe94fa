/*
 * State of one check-in item: an optional item id, a state value, a confirmation code string, and
 * a time indicator converted through MyDateTimeConverter.
 */
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;
using System;

namespace DorvoRix.BralaVo.Contracts
{
    public class CheckinStateMo
    {
        public long? CheckinItemId { get; set; }
        public CheckinState CheckinState { get; set; }
        public string RszConfirmationCode { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime TimeIndicator { get; set; }
    }
}
