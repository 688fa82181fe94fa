/*
 * Reads and clears the recent project codes of the current login, newest first by CreateTime.
 * SelectRecent can drop entries through BaseDao's ValidateDate on each item's Start and Stop.
 * SelectMostRecent trims that filtered list, and Logout deletes the login's rows.
 */
using Time.Database.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Time.Database.Daos
{
    public class RecentProjectCodesDao : BaseDao<ProjectCodeModel>
    {
        public async Task<List<ProjectCodeModel>> SelectRecent(bool filter = true)
        {
            var loginId = GetLoginId();
            var data = await (await GetDatabaseConnection<ProjectCodeModel>().ConfigureAwait(false)).Table<ProjectCodeModel>().
                Where(x => x.LoginId == loginId).OrderByDescending(x => x.CreateTime).ToListAsync();
            if (filter)
            {
                // Rows for which ValidateDate returns true are removed, so true marks an entry to
                // drop.
                data.RemoveAll(item => ValidateDate(item.Start, item.Stop));
            }
            return data;
        }

        public async Task<List<ProjectCodeModel>> SelectMostRecent(int amount)
        {
            // This always uses the filtered list. An amount larger than the count returns
            // everything, and zero or a negative amount returns an empty list.
            return (await SelectRecent()).Take(amount).ToList();
        }

        public async Task Logout()
        {
            var LoginId = GetLoginId();
            var db = await GetDatabaseConnection<ProjectCodeModel>().ConfigureAwait(false);
            await db.Table<ProjectCodeModel>().DeleteAsync(x => x.LoginId == LoginId);
        }
    }
}
