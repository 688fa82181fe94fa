/*
 * Reads and clears the recent sites of the current login, newest first by CreateTime. SelectRecent
 * can drop entries through BaseDao's ValidateDate on Start and Stop. SelectMostRecent trims that
 * list, and Logout deletes the login's rows.
 */
using Time.Database.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Time.Database.Daos
{
    public class RecentSitesDao : BaseDao<SiteModel>
    {
        public async Task<List<SiteModel>> SelectRecent(bool filter = true)
        {
            var loginId = GetLoginId();
            var data = await (await GetDatabaseConnection<SiteModel>().ConfigureAwait(false)).Table<SiteModel>().
                Where(x => x.LoginId == loginId).OrderByDescending(x => x.CreateTime).ToListAsync();
            if (filter)
            {
                // Sites for which ValidateDate returns true are removed.
                data.RemoveAll(item => ValidateDate(item.Start, item.Stop));
            }
            return data;
        }

        public async Task<List<SiteModel>> SelectMostRecent(int amount)
        {
            // Takes from the filtered list. For example, an amount of 3 with 2 remaining sites
            // returns both.
            return (await SelectRecent()).Take(amount).ToList();
        }

        public async Task Logout()
        {
            var LoginId = GetLoginId();
            var db = await GetDatabaseConnection<SiteModel>().ConfigureAwait(false);
            await db.Table<SiteModel>().DeleteAsync(x => x.LoginId == LoginId);
        }
    }
}
