using System;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Order summary for the picker; Requested, Approved and Declined count items.
    /// </summary>
    public class OrderPickerResponse
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime CreationDate { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime DueDate { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime CompletedDate { get; set; }
        public OrderStatus Status { get; set; }
        //Number of total items in order
        public int Requested { get; set; }
        //Number of items approved for sending
        public int Approved { get; set; }
        //Number of items declined for sending
        public int Declined { get; set; }
        /// <summary>
        /// Requester cost or stock location, if any.
        /// </summary>
        public long? RequesterCsl { get; set; }
        public Coordinate Coordinate { get; set; }
        public string RequesterCslName { get; set; }
    }
}
