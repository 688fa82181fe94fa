/*
 * Copies a unit summary's id, description, category and time clock value onto a vehicle template.
 * A passed target is reused.
 */
using DorvoRix.BralaVo.Contracts;
using Time.Models;

namespace Time.Utils.Mapping
{
    public class UnitEntitySummaryMoToTemplateVehicleModel : IMapper<UnitEntitySummaryMo, TemplateVehicleModel>
    {
        public TemplateVehicleModel Map(UnitEntitySummaryMo from, TemplateVehicleModel to = null)
        {
            if (to == null)
                to = new TemplateVehicleModel();
            to.Id = from.Id;
            to.Description = from.Description;
            to.Category = from.Category;
            to.TimeClock = from.TimeClock;
            return to;
        }
    }
}
