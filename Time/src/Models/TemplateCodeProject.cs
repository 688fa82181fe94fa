using System;

namespace Time.Models
{
    /// <summary>
    /// A project code as a list row; IsOther marks the entry for a code typed by hand.
    /// </summary>
    public class TemplateCodeProject
    {
        public long Id { get; set; }
        public string Description { get; set; }
        public int? Distance { get; set; }
        public DateTime LastSelected { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? Stop { get; set; }
        public bool IsOther { get; set; }
        public string OtherCodeDescription { get; set; }
    }
}
