namespace Enrollment.Models
{
    /// <summary>
    /// One option of a select field: the stored value and the shown text.
    /// </summary>
    public class SelectEntryItem
    {
        public string Text { get; set; }

        public string Value { get; set; }
    }
}
