using System;

namespace Time.Models
{
    /// <summary>
    /// The status a person currently has: which one, its colour and since when.
    /// </summary>
    public class StatusModel
    {
        public long? StatusId { get; set; }
        public string StatusDescription { get; set; }
        public string Color { get; set; }
        public DateTime? StatusStartTime { get; set; }
    }
}
