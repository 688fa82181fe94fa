/*
 * Queries and updates stored logins through the BaseDao connection. It finds the login flagged as
 * logged in, looks one up by value and type with an optional user match, and logs out by clearing
 * the flag or deleting the row.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Time.Database.Tables;
using Time.Models;

namespace Time.Database.Daos
{
    public class LoginDao : BaseDao<LoginModel>
    {
        public async Task<LoginModel> SelectCurrentLoggedIn()
        {
            // Returns null when no login is flagged. If several are flagged, the query has no
            // ordering, so which one comes back is unspecified.
            return await (await GetDatabaseConnection<LoginModel>().ConfigureAwait(false)).Table<LoginModel>()
                .Where(x => x.LoggedIn).FirstOrDefaultAsync();
        }

        public async Task<LoginModel> SelectLogin(string value, LoginValueType type, long? userId = null)
        {
            // A null UserId on either side acts as a wildcard. For example, userId 5 matches rows
            // with UserId 5 or null, while a null userId matches any UserId.
            return await (await GetDatabaseConnection<LoginModel>().ConfigureAwait(false)).Table<LoginModel>()
                .Where(x => x.Value.Equals(value) && x.ValueType == type && (x.UserId == null || userId == null || x.UserId == userId)).FirstOrDefaultAsync();
        }

        public async Task LogOut(LoginModel login, bool clearData = false)
        {
            // A null login, or one without an Id, does nothing.
            if (login?.Id != null)
            {
                var db = await GetDatabaseConnection<LoginModel>().ConfigureAwait(false);
                if (clearData)
                {
                    // The delete path re-reads the row by Id instead of deleting the object that
                    // was passed in.
                    var dbLogin = await db.Table<LoginModel>().Where(x => x.Id == login.Id).FirstOrDefaultAsync();
                    await db.DeleteAsync(dbLogin);
                }
                else
                {
                    // The passed object is changed in place, so callers holding it see LoggedIn as
                    // false too.
                    login.LoggedIn = false;
                    await db.UpdateAsync(login);
                }
            }
        }
    }
}
