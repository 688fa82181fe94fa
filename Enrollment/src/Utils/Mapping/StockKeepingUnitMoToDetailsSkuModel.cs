/*
 * Copies a stock keeping unit's fields onto a details model, reusing the given target or creating
 * a new one.
 */
using StockKeepingUnitMo = DorvoRix.BralaVo.Contracts.StockKeepingUnitMo;
using DetailsSkuModel = Enrollment.Models.DetailsSkuModel;

namespace Enrollment.Utils.Mapping
{
	public class StockKeepingUnitMoToDetailsSkuModel : IMapper<StockKeepingUnitMo, DetailsSkuModel>
	{
		public DetailsSkuModel Map(StockKeepingUnitMo from, DetailsSkuModel to = null)
		{
			if (to == null)
			{
				to = new DetailsSkuModel();
			}

			// A null source leaves the target unchanged, so a fresh empty model comes back when no
			// target was given.
			if (from != null)
			{
				to.Id = from.Id;
				to.Consumable = from.Consumable;
				to.ConsumableName = from.ConsumableName;
				to.Description = from.Description;
				to.Code = from.Code;
				to.Amount = from.Amount;
				to.Cost = from.Cost;
				to.EntityType = from.EntityType;
				to.EntityTypeDescription = from.EntityTypeDescription;
			}

			return to;
		}
	}
}
