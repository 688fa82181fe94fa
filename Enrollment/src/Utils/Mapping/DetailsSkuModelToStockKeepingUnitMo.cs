/*
 * Copies the details of a SKU model onto a stock keeping unit model, creating the target when none
 * is passed in.
 */
using Enrollment.Models;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Utils.Mapping
{
    public class DetailsSkuModelToStockKeepingUnitMo : IMapper<DetailsSkuModel, StockKeepingUnitMo>
    {
        public StockKeepingUnitMo Map(DetailsSkuModel from, StockKeepingUnitMo to = null)
        {
            if (to == null)
            {
                to = new StockKeepingUnitMo();
            }

            // A null source returns the target unchanged, or a new empty one.
            if (from != null)
            {
                to.Id = from.Id;
                to.Consumable = from.Consumable;
                to.ConsumableName = from.ConsumableName;
                to.Description = from.Description;
                to.Code = from.Code;
                // A null Amount becomes the default of its underlying type.
                to.Amount = from.Amount.GetValueOrDefault();
                to.Cost = from.Cost;
                to.EntityType = from.EntityType;
                to.EntityTypeDescription = from.EntityTypeDescription;
            }

            return to;
        }
    }
}
