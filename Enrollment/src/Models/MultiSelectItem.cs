using MvvmHelpers;

namespace Enrollment.Models
{
    /// <summary>
    /// An option of a (multi-)select list with its checked state; shown by its text.
    /// </summary>
    public class MultiSelectItem : ObservableObject
    {
        private bool isChecked;

        public SelectEntryItem SelectEntryItem { get; set; }

        public bool IsChecked
        {
            get => isChecked;
            set => SetProperty(ref isChecked, value);
        }

        public object Clone()
        {
            return new MultiSelectItem { SelectEntryItem = SelectEntryItem, IsChecked = IsChecked };
        }

        public override string ToString()
        {
            return SelectEntryItem?.Text;
        }
    }
}
