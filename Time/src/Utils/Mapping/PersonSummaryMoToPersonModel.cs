/*
 * Builds a person model from a person summary, renaming Id to PersonId and Description to Name.
 */
using DorvoRix.BralaVo.Contracts;
using Time.Models;

namespace Time.Utils.Mapping
{
    public class PersonSummaryMoToPersonModel : IMapper<PersonSummaryMo, PersonModel>
    {
        public PersonModel Map(PersonSummaryMo from, PersonModel to = null)
        {
            if (to == null)
                to = new PersonModel();

            to.PersonId = from.Id;
            to.Start = from.Start;
            to.Stop = from.Stop;
            to.Name = from.Description;
            to.PinCode = from.Pincode;
            // Null flags count as false. For example, Passenger=null with NeverDriver=false gives
            // CanBeDriver true.
            to.PassengerBadge = from.Passenger.HasValue && from.Passenger.Value;
            to.NeverDriver = from.NeverDriver.HasValue && from.NeverDriver.Value;
            to.CanBeDriver = !to.PassengerBadge && !to.NeverDriver;
            // Starts with an empty status, since the summary carries none.
            to.Status = new StatusModel();
            return to;
        }
    }
}
