/*
 * Copies Id and Description from a unit entity summary into an entity summary, filling the given
 * target or a new one; the source must be non-null.
 */
using EntitySummaryMo = DorvoRix.BralaVo.Contracts.EntitySummaryMo;
using UnitEntitySummaryMo = DorvoRix.BralaVo.Contracts.UnitEntitySummaryMo;



namespace Enrollment.Utils.Mapping
{
	public class UnitEntitySummaryMoToEntitySummaryMo : IMapper<UnitEntitySummaryMo, EntitySummaryMo>
	{
		public EntitySummaryMo Map(UnitEntitySummaryMo from, EntitySummaryMo to = null)
		{
			if (to == null)
			{
				to = new EntitySummaryMo();
			}

			to.Id = from.Id;
			to.Description = from.Description;

			return to;
		}
	}
}
