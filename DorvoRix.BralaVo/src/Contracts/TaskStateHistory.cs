/*
 * One state change of a task: its time via MyDateTimeConverter, the TaskStatus reached, and a
 * coordinate.
 */
using System;
using Newtonsoft.Json;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Contracts
{
    public class TaskStateHistory
    {
        [JsonConverter(typeof(MyDateTimeConverter))]
        public DateTime Timestamp { get; set; }
        public TaskStatus State { get; set; }
        public Coordinate Coordinate { get; set; }
    }
}
