/*
 * Builds a consumable details model from a tag lookup response. The model is filled only when the
 * response carries a consumable and reports it as linked; otherwise the target is returned
 * untouched. Stock keeping units are converted one at a time through the injected Mapper's MapThis
 * and To chain.
 */
using System.Collections.Generic;

using Enrollment.Models;
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Utils.Mapping
{
	public class TagInfoResponseToDetailsConsumableModel : IMapper<TagInfoResponse, DetailsConsumableModel>
	{
		private readonly Mapper mapper;

		public TagInfoResponseToDetailsConsumableModel(Mapper mapper)
		{
			this.mapper = mapper;
		}

		public DetailsConsumableModel Map(TagInfoResponse from, DetailsConsumableModel to = null)
		{
			if (to == null)
			{
				to = new DetailsConsumableModel();
			}

			if (from is TagInfoResponse && from.Consumable != null && from.Linked)
			{
				to.Linked = true;
				to.Code = from.Consumable.Code;
				to.Id = from.Consumable.Id;
				to.EntityType = from.Consumable.EntityType;
				to.EntityTypeDescription = from.Consumable.EntityTypeDescription;
				to.Description = from.Consumable.Description;
				to.Code = from.Consumable.Code;
				to.Cost = from.Consumable.Cost;
				to.CustomFields = from.Consumable.CustomFields;
				// Missing stock counts become 0.
				to.NrCurrentLocation = from.Consumable.NrInStockCurrentLocation.GetValueOrDefault();
				to.NrOtherLocations = from.Consumable.NrInStockOtherLocations.GetValueOrDefault();


				// When the consumable has no units list, StockKeepingUnits keeps whatever the
				// target already held; otherwise it is replaced by a new collection.
				if (from.Consumable.StockKeepingUnits != null)
				{
					to.StockKeepingUnits = new System.Collections.ObjectModel.ObservableCollection<DetailsSkuModel>();
					DetailsSkuModel skuModel;
					
					foreach (var skuMo in from.Consumable.StockKeepingUnits)
					{
						skuModel = mapper
							.MapThis<StockKeepingUnitMo>(skuMo)
							.To<DetailsSkuModel>();
						
	
						to.StockKeepingUnits.Add(skuModel);
					}
				}
			}

			return to;
		}
	}
}
