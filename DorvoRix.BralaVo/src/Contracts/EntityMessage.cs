/*
 * One message of an entity with its id, text, direction, state and a timestamp that Json.NET
 * handles through MyDateTimeConverter.
 */
using System;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    public class EntityMessage
    {
        public long MessageId { get; set; }
        public string Message { get; set; }
        public MessageDirection Direction { get; set; }
        public MessageStateType State { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
    }
}
