/*
 * Stores team members for each login. It lists them with optional ValidateDate filtering, finds
 * one by person id, writes a member's current status, and deletes the login's members on logout.
 * Every query is scoped by GetLoginId from BaseDao, so rows saved under another login are not
 * returned or changed.
 */
using Time.Database.Tables;
using Time.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Time.Database.Daos
{
    public class TeamMemberDao : BaseDao<TeamMemberModel>
    {
        /// <summary>
        /// No ordering is applied here, unlike the recent-item lists, so members come back in the
        /// table's order.
        /// </summary>
        public async Task<List<TeamMemberModel>> SelecTeamMembers(bool filter = true)
        {
            var loginId = GetLoginId();
            var data = await (await GetDatabaseConnection<TeamMemberModel>().ConfigureAwait(false)).Table<TeamMemberModel>()
                .Where(x => x.LoginId == loginId).ToListAsync();
            if (filter)
            {
                // Members for which ValidateDate returns true are dropped from the result, not
                // from the table.
                data.RemoveAll(item => ValidateDate(item.Start, item.Stop));
            }
            return data;
        }

        public async Task<TeamMemberModel> SelectSpecificMember(long? personId)
        {
            // A null personId returns null without opening a connection.
            if (!personId.HasValue)
            {
                return null;
            }
            var loginId = GetLoginId();
            var data = await (await GetDatabaseConnection<TeamMemberModel>().ConfigureAwait(false)).Table<TeamMemberModel>()
                .Where(x => x.PersonId == personId && x.LoginId == loginId).FirstOrDefaultAsync();

            return data;
        }

        public async Task UpdateMemberStatus(PersonModel member)
        {
            var loginId = GetLoginId();
            var db = await GetDatabaseConnection<TeamMemberModel>().ConfigureAwait(false);

            // Matches on the row's primary key through member.DatabaseId, not on PersonId, and
            // also requires the current login.
            var data = await db.Table<TeamMemberModel>().Where(x => x.Id == member.DatabaseId && x.LoginId == loginId).FirstOrDefaultAsync();
            data.StatusId = member.Status.StatusId;
            data.StatusDescription = member.Status.StatusDescription;
            data.StatusColor = member.Status.Color;
            // The start time is the device's local time at the moment of this update, not a time
            // carried by the member.
            data.StatusStartTime = DateTime.Now;
            await db.UpdateAsync(data);
        }

        public async Task Logout()
        {
            var LoginId = GetLoginId();
            var db = await GetDatabaseConnection<TeamMemberModel>().ConfigureAwait(false);
            // Removes every team member row of the current login.
            await db.Table<TeamMemberModel>().DeleteAsync(x => x.LoginId == LoginId);
        }
    }
}
