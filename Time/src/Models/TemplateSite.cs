using System;

namespace Time.Models
{
    /// <summary>
    /// A site as a list row, with its distance and when it was last chosen.
    /// </summary>
    public class TemplateSite
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public int? Distance { get; set; }
        public DateTime LastSelected { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? Stop { get; set; }
    }
}
