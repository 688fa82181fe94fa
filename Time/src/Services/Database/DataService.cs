/*
 * Adds people to the session's team-member or driver list and keeps the local database in step.
 * Each Add method first looks for the person by PersonId in the matching session collection. A
 * person not yet listed is mapped to a table model, given a login id from the DAO, inserted,
 * mapped back to a PersonModel and appended. A listed person has the stored row and the session
 * entry updated in place. Both paths set session.MemberAdded. The session and mapper are resolved
 * from App.ServiceProvider, so the container must be built before this class is constructed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Time.Database.Daos;
using Time.Database.Tables;
using Time.Models;
using Time.Services.Session;
using Time.Utils;

namespace Time.Services.Database
{
    public class DataService : IDataService
    {
        //Services
        private readonly ISessionService session;
        //DAOs
        private readonly TeamMemberDao teamMemberDao;
        private readonly DriverDao driverDao;
        //Mapper
        private readonly Mapper mapper;

        public DataService()
        {
            session = App.ServiceProvider.GetRequiredService<ISessionService>();
            teamMemberDao = new TeamMemberDao();
            driverDao = new DriverDao();
            mapper = App.ServiceProvider.GetRequiredService<Mapper>();
        }

        public async Task AddTeamMember(PersonModel selectedPerson)
        {
            // A match needs both ids to have a value, so an input with a null PersonId never
            // matches and is always inserted as a new team member.
            if (!session.TeamMembers.Any(x => x.PersonId.HasValue && selectedPerson.PersonId.HasValue && x.PersonId == selectedPerson.PersonId))
            {
                var teamMember = mapper.MapThis<PersonModel>(selectedPerson).To<TeamMemberModel>();
                teamMember.LoginId = teamMemberDao.GetLoginId();

                await teamMemberDao.Insert(teamMember);

                // The session entry is built from the inserted model, then the badge, selection
                // flag and status id are taken from the input person.
                var member = mapper.MapThis<TeamMemberModel>(teamMember).To<PersonModel>();
                member.PassengerBadge = selectedPerson.PassengerBadge;
                // The status id is copied only when both sides have a Status object; otherwise the
                // mapped status is left as it is.
                if (member.Status != null && selectedPerson.Status != null)
                    member.Status.StatusId = selectedPerson.Status.StatusId;
                member.IsSelected = selectedPerson.IsSelected;
                member.TimeAdded = DateTime.Now;

                session.TeamMembers.Add(member);
                session.MemberAdded = true;
            }
            else if (selectedPerson.PersonId != null)
            {
                // For a listed member, the stored row is looked up by PersonId and, if found, its
                // times, driver flag, name and avatar are overwritten and saved.
                TeamMemberModel teamMember = await teamMemberDao.SelectSpecificMember(selectedPerson.PersonId);
                if (teamMember != null)
                {
                    teamMember.Start = selectedPerson.Start;
                    teamMember.Stop = selectedPerson.Stop;
                    teamMember.NeverDriver = selectedPerson.NeverDriver;
                    teamMember.Name = selectedPerson.Name;

                    // The avatar is replaced only when the input has one, so an edit without a
                    // picture keeps the stored avatar.
                    if (selectedPerson.HasAvatar)
                        teamMember.AvatarByteArr = selectedPerson.AvatarByte;
                    await teamMemberDao.Update(teamMember);
                }

                // The session entry is updated on its own, so it still changes when the database
                // returned no row.
                var person = session.TeamMembers.FirstOrDefault(x => x.PersonId == selectedPerson.PersonId);
                if (person != null)
                {
                    person.Start = selectedPerson.Start;
                    person.Stop = selectedPerson.Stop;
                    person.NeverDriver = selectedPerson.NeverDriver;
                    person.Name = selectedPerson.Name;

                    if (selectedPerson.HasAvatar)
                    {
                        person.AvatarByte = selectedPerson.AvatarByte;
                        person.Avatar = selectedPerson.Avatar;
                    }
                    person.PassengerBadge = selectedPerson.PassengerBadge;
                    // Selection is toggled, not copied, so adding an already listed person again
                    // flips it; a selected member becomes unselected.
                    person.IsSelected = !person.IsSelected;
                    person.TimeAdded = DateTime.Now;
                }

                session.MemberAdded = true;
            }
        }

        public async Task AddDriver(PersonModel selectedPerson)
        {
            // Here ids are compared directly, so two null PersonIds count as equal. If DriverList
            // already holds a null-id entry, a null-id input matches it and the else branch skips
            // it, so nothing is stored.
            if (!session.DriverList.Any(x => x.PersonId == selectedPerson.PersonId))
            {
                var newDriver = mapper.MapThis<PersonModel>(selectedPerson).To<DriverModel>();
                newDriver.LoginId = driverDao.GetLoginId();
                newDriver.TimeAdded = DateTime.Now;
                // Needs session.Login with a RelatedUnit value; Nullable.Value throws
                // InvalidOperationException when it has none.
                newDriver.UnitId = session.Login.RelatedUnit.Value;

                await driverDao.Insert(newDriver);

                var driver = mapper.MapThis<DriverModel>(newDriver).To<PersonModel>();
                driver.PassengerBadge = selectedPerson.PassengerBadge;
                driver.IsSelected = selectedPerson.IsSelected;
                driver.TimeAdded = DateTime.Now;

                session.DriverList.Add(driver);
                session.MemberAdded = true;
            }
            else if (selectedPerson.PersonId != null)
            {
                // The stored driver is looked up by the login's unit and the PersonId, so this
                // path also needs Login.RelatedUnit to have a value.
                DriverModel driver = await driverDao.SelectSpecificDriver(session.Login.RelatedUnit.Value, selectedPerson.PersonId);
                if (driver != null)
                {
                    driver.Start = selectedPerson.Start;
                    driver.Stop = selectedPerson.Stop;
                    driver.NeverDriver = selectedPerson.NeverDriver;
                    driver.Name = selectedPerson.Name;

                    if (selectedPerson.HasAvatar)
                        driver.AvatarByteArr = selectedPerson.AvatarByte;
                    await driverDao.Update(driver);
                }

                var person = session.DriverList.FirstOrDefault(x => x.PersonId == selectedPerson.PersonId);
                if (person != null)
                {
                    person.Start = selectedPerson.Start;
                    person.Stop = selectedPerson.Stop;
                    person.NeverDriver = selectedPerson.NeverDriver;
                    person.Name = selectedPerson.Name;

                    if (selectedPerson.HasAvatar)
                    {
                        person.AvatarByte = selectedPerson.AvatarByte;
                        person.Avatar = selectedPerson.Avatar;
                    }
                    person.PassengerBadge = selectedPerson.PassengerBadge;
                    // As for team members, selection is toggled and TimeAdded refreshed each time
                    // an already listed driver is added again.
                    person.IsSelected = !person.IsSelected;
                    person.TimeAdded = DateTime.Now;
                }

                session.MemberAdded = true;
            }
        }
    }
}
