/*
 * Copies the person and role type of a person identification onto the model type. A passed target
 * is reused.
 */
using DorvoRix.BralaVo.Contracts;
using Time.Models;

namespace Time.Utils.Mapping
{
    public class PersonIdentificationMoToPersonIdentification : IMapper<PersonIdentificationMo, PersonIdentification>
    {
        public PersonIdentification Map(PersonIdentificationMo from, PersonIdentification to = null)
        {
            if (to == null)
                to = new PersonIdentification();

            to.Person = from.Person;
            to.RoleType = from.RoleType;

            return to;
        }
    }
}
