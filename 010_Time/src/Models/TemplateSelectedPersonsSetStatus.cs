using MvvmHelpers;

namespace Time.Models
{
    /// <summary>
    /// How many persons a status is being set for, for the header of the status details.
    /// </summary>
    public class TemplateSelectedPersonsSetStatus : ObservableObject
    {
        public int NOPersons { get; set; }
        public int NOPersonsNV { get; set; }
        public bool OnePerson { get; set; }
        public bool MoreThen2 { get; set; }
    }
}
