using MvvmHelpers;

namespace Time.Models
{
    /// <summary>
    /// How many persons a status is being set for, for the header of the status details.
    /// </summary>
    public class TemplateSelectedPersonsSetStatus : ObservableObject
    {
        private int noPersons;
        public int NOPersons { get => noPersons; set => SetProperty(ref noPersons, value); }
        private int noPersonsNV;
        public int NOPersonsNV { get => noPersonsNV; set => SetProperty(ref noPersonsNV, value); }
        private bool onePerson;
        public bool OnePerson { get => onePerson; set => SetProperty(ref onePerson, value); }
        private bool moreThen2;
        public bool MoreThen2 { get => moreThen2; set => SetProperty(ref moreThen2, value); }
    }
}
