using System.Collections.Generic;
using System.Collections.ObjectModel;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Models
{
    /// <summary>
    /// A linked consumable with its stock and SKUs, as read from a tag-info answer.
    /// </summary>
    public class DetailsConsumableModel
    {
        public bool Linked { get; set; }

        public long Id { get; set; }

        public string Code { get; set; }

        public long? EntityType { get; set; }

        public string EntityTypeDescription { get; set; }

        public string Description { get; set; }

        public double? Cost { get; set; }

        public List<CustomFieldMo> CustomFields { get; set; }

        public int NrCurrentLocation { get; set; }

        public int NrOtherLocations { get; set; }

        public ObservableCollection<DetailsSkuModel> StockKeepingUnits { get; set; }
    }
}
