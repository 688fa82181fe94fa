/*
 * An order with its id, customer, user, status and items, requester and picker comments, the
 * requester's coordinate and cost-stock locations, and creation, due, ready and completed dates.
 */
using System;
using System.Collections.Generic;
using DorvoRix.BralaVo.Utils;
using Newtonsoft.Json;

namespace DorvoRix.BralaVo.Contracts
{
    public class Order
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime? CompletedDate { get; set; }
        public long? CostStockLocation { get; set; }
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime CreationDate { get; set; }
        public long Customer { get; set; }
        /// <summary>
        /// Unlike CreationDate and CompletedDate, DueDate and ReadyDate carry no
        /// MyDateTimeConverter attribute, so Json.NET's default date handling applies to them.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public long Id { get; set; }
        public List<OrderItem> OrderItems { get; set; }
        public string PickerComment { get; set; }
        public DateTime? ReadyDate { get; set; }
        public string RequesterComment { get; set; }
        public Coordinate RequesterCoordinate { get; set; }
        public long? RequesterCostStockLocation { get; set; }
        public OrderStatus Status { get; set; }
        public long User { get; set; }
    }
}
