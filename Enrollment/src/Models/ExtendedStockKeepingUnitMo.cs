using System.ComponentModel;
using System.Runtime.CompilerServices;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Models
{
    /// <summary>
    /// A SKU row of the stock correction with the count added or subtracted there.
    /// </summary>
    public class ExtendedStockKeepingUnitMo : StockKeepingUnitMo, INotifyPropertyChanged
    {
        private int count;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count
        {
            get => count;
            set
            {
                count = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
