using System;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// One conversation row per entity summarizing its last message. UnitType is null for entities
    /// other than units. LastMessageTimestamp uses the custom date format. UnreadMessagesAmount
    /// counts unread messages of that entity.
    /// </summary>
    public class MessagesOverviewItem
    {
        //<summary>
        // Id of the entity
        //</summary>
        public long EntityId { get; set; }

        //<summary>
        // Name/title of the entity
        //</summary>
        public string EntityName { get; set; }

        //<summary>
        // Id of the entity's avatar
        //</summary>
        public long? AvatarId { get; set; }

        //<summary>
        // Type of the entity.
        //</summary>
        public SearchEntityType EntityType { get; set; }

        //<summary>
        // Type of the unit. None for entities other than unit.
        //</summary>
        public SearchUnitType? UnitType { get; set; }

        //<summary>
        // Content of the last message
        //</summary>
        public string LastMessage { get; set; }

        //<summary>
        // Direction of the last message
        //</summary>
        public MessageDirection LastMessageDirection { get; set; }

        //<summary>
        // State of the last message
        //</summary>
        public MessageStateType MessageState { get; set; }

        //<summary>
        // Timestamp of the last message
        //</summary>
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime LastMessageTimestamp { get; set; }

        //<summary>
        // Amount of unread messages
        //</summary>
        public int UnreadMessagesAmount { get; set; }
    }
}
