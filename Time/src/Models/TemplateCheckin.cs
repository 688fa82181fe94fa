namespace Time.Models
{
    /// <summary>
    /// A check-in as a list row: the site and its state.
    /// </summary>
    public class TemplateCheckin
    {
        public TemplateCheckinSite CheckinSite { get; set; }
        public TemplateCheckinStateMo CheckinState { get; set; }
    }
}
