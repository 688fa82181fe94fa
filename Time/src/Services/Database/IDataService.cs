/*
 * Async operations that add a PersonModel as a team member or as a driver.
 */
using System.Threading.Tasks;
using Time.Models;

namespace Time.Services.Database
{
    public interface IDataService
    {
        Task AddTeamMember(PersonModel person);

        Task AddDriver(PersonModel selectedPerson);
    }
}
