/*
 * Holds an editable SKU in which Description, Code, Amount and Cost notify bindings through
 * ObservableObject.SetProperty, which raises a change only when the new value differs.
 */
using MvvmHelpers;

namespace Enrollment.Models
{
    /// <summary>
    /// A stock keeping unit as edited on the SKU details page.
    /// </summary>
    public class DetailsSkuModel : ObservableObject
    {
        private string description;
        private string code;
        private int? amount;
        private double? cost;

        /// <summary>
        /// Id, the consumable fields and the entity-type fields are plain properties, so a binding
        /// will not see changes made to them after it attaches.
        /// </summary>
        public long Id { get; set; }

        public long Consumable { get; set; }

        public string ConsumableName { get; set; }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public string Code
        {
            get => code;
            set => SetProperty(ref code, value);
        }

        public int? Amount
        {
            get => amount;
            set => SetProperty(ref amount, value);
        }

        public double? Cost
        {
            get => cost;
            set => SetProperty(ref cost, value);
        }

        public long? EntityType { get; set; }

        public string EntityTypeDescription { get; set; }
    }
}
