/*
 * Copies only Id and Description from a person summary into an entity summary, filling a passed-in
 * target or a new one.
 */
using DorvoRix.BralaVo.Contracts;

namespace Enrollment.Utils.Mapping
{
    public class PersonSummaryMoToEntitySummaryMo : IMapper<PersonSummaryMo, EntitySummaryMo>
    {
        public EntitySummaryMo Map(PersonSummaryMo from, EntitySummaryMo to = null)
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
