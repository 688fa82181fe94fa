/*
 * Wraps the WorkHoursResult returned after setting work hours.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SetWorkHoursResponse
    {
        public WorkHoursResult Result { get; set; }
    }
}
