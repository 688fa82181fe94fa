using MvvmHelpers;

namespace DorvoRix.Models
{
    /// <summary>
    /// One of the accounts linked to a login, shown in the login list to pick from.
    /// </summary>
    public class LinkedUserOptionMo : ObservableObject
    {
        public long Id { get; set; }

        public string Description { get; set; }

        public string Customer { get; set; }

        public string Profile { get; set; }

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }
    }
}
