/*
 * Reads and deletes DriverModel rows for the signed-in login, reusing the shared connection from
 * BaseDao. Lookups are scoped to both the session's login id and a unit id, and SelectDrivers can
 * drop drivers whose Start/Stop window does not include now. Logout clears every driver row of the
 * current login.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Time.Database.Tables;

namespace Time.Database.Daos
{
    public class DriverDao : BaseDao<DriverModel>
    {
        public async Task<List<DriverModel>> SelectDrivers(long unitId, bool filter = true)
        {
            var loginId = base.GetLoginId();
            var conn = await GetDatabaseConnection<DriverModel>().ConfigureAwait(false);
            // Sorting by Name happens in the SQL query, so the filtered list keeps that order.
            var drivers = await conn.Table<DriverModel>().Where(x => x.LoginId == loginId && x.UnitId == unitId).OrderBy(o => o.Name).ToListAsync();
            if (filter)
            {
                // Drops drivers outside their validity window, for example one whose Stop is
                // earlier than now; pass filter false to keep them.
                drivers.RemoveAll(item => ValidateDate(item.Start, item.Stop));
            }
            return drivers;
        }

        public async Task<DriverModel> SelectSpecificDriver(long unitId, long? personId)
        {
            // A null person id short-circuits to null before any connection is opened.
            if (personId is null)
                return null;
            var loginId = GetLoginId();
            var conn = await GetDatabaseConnection<DriverModel>().ConfigureAwait(false);
            return await conn.Table<DriverModel>().Where(x => x.PersonId == personId && x.LoginId == loginId && x.UnitId == unitId).FirstOrDefaultAsync();
        }

        public async Task DeleteItems(List<long?> deleteItems)
        {
            var loginId = GetLoginId();
            var conn = await GetDatabaseConnection<DriverModel>().ConfigureAwait(false);
            // The Contains call becomes an IN clause on the primary key Id, so rows are deleted by
            // id alone without a login check.
            await conn.Table<DriverModel>().DeleteAsync(x => deleteItems.Contains(x.Id));
        }

        public async Task Logout()
        {
            var LoginId = GetLoginId();
            var conn = await GetDatabaseConnection<DriverModel>().ConfigureAwait(false);
            // Deletes only the current login's drivers; other logins' rows in the same table stay.
            await conn.Table<DriverModel>().DeleteAsync(x => x.LoginId == LoginId);
        }
    }
}
