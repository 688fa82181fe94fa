/*
 * Stores time identifications for each login and person. It reads the newest one for a person or
 * for an identification id, lists a person's identifications from the last 30 days, and rewrites
 * the check-in state of all rows sharing a check-in id. It also replaces or deletes
 * identifications and clears the login's rows on logout. Reads sort by IdentificationTimestamp
 * descending, so "current" means the latest timestamp.
 */
using Time.Database.Tables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorvoRix.BralaVo.Contracts;

namespace Time.Database.Daos
{
    public class TimeIdentificationDao : BaseDao<TimeIdentificationsModel>
    {
        public async Task<TimeIdentificationsModel> SelectCurrentIdentification(long? personId)
        {
            var LoginId = GetLoginId();
            // Returns the row with the newest IdentificationTimestamp for this person under the
            // current login, or null if there is none.
            var data = await (await GetDatabaseConnection<TimeIdentificationsModel>().ConfigureAwait(false)).Table<TimeIdentificationsModel>()
                .Where(x => x.LoginId == LoginId && x.PersonId == personId).OrderByDescending(y => y.IdentificationTimestamp).FirstOrDefaultAsync();


            return data;
        }

        public async Task<TimeIdentificationsModel> SelectIdentification(long identificaitonId)
        {
            var LoginId = GetLoginId();
            // If several rows share the identification id, the newest one is returned.
            var data = await (await GetDatabaseConnection<TimeIdentificationsModel>().ConfigureAwait(false)).Table<TimeIdentificationsModel>()
                .Where(x => x.LoginId == LoginId && x.IdentificationId == identificaitonId).OrderByDescending(y => y.IdentificationTimestamp).FirstOrDefaultAsync();


            return data;
        }

        public async Task<List<TimeIdentificationsModel>> SelectIdentifications(long? personId)
        {
            var loginId = GetLoginId();
            var db = await GetDatabaseConnection<TimeIdentificationsModel>().ConfigureAwait(false);
            // The cutoff is local midnight 30 days back. For example, a call at 15:00 on the 31st
            // gives 00:00 on the 1st, and only strictly later timestamps are kept.
            var compareTime = DateTime.Now.AddDays(-30).Date;

            var data = await db.Table<TimeIdentificationsModel>()
                .Where(x => x.LoginId == loginId && x.PersonId == personId && x.IdentificationTimestamp > compareTime)
                .OrderByDescending(y => y.IdentificationTimestamp).ToListAsync();

            return data;
        }

        public async Task<List<TimeIdentificationsModel>> UpdateCheckinState(long? checkinId, CheckinState state)
        {
            var db = await GetDatabaseConnection<TimeIdentificationsModel>().ConfigureAwait(false);

            // Selects by check-in id alone, without the login filter used by the other queries.
            var data = await db.Table<TimeIdentificationsModel>().Where(x => x.CheckinId == checkinId).ToListAsync();
            foreach(var iden in data)
            {
                iden.CheckinState = state;
                // Each row is saved with its own Update call, and the returned list holds the
                // updated objects.
                await Update(iden);
            }

            return data;
        }

        public async Task DeleteIdentifications(long? personId)
        {
            if (!personId.HasValue)
            {
                // A null personId returns without touching the database.
                return;
            }
            var loginId = GetLoginId();
            var db = await GetDatabaseConnection<TimeIdentificationsModel>().ConfigureAwait(false);
            await db.Table<TimeIdentificationsModel>().DeleteAsync(x => x.LoginId == loginId && x.PersonId == personId);
        }

        public async Task DeleteIdentification(long IdentificationId)
        {
            var db = await GetDatabaseConnection<TimeIdentificationsModel>().ConfigureAwait(false);
            // Deletes every row with this identification id, whatever login it belongs to.
            await db.Table<TimeIdentificationsModel>().DeleteAsync(x => x.IdentificationId == IdentificationId);
        }

        public async Task UpdateIdentification(long oldIden, TimeIdentificationsModel model)
        {
            var LoginId = GetLoginId();
            // Finds the newest row under the current login that carries the old identification id.
            var iden = await (await GetDatabaseConnection<TimeIdentificationsModel>().ConfigureAwait(false)).Table<TimeIdentificationsModel>()
                .Where(x => x.LoginId == LoginId && x.IdentificationId == oldIden).OrderByDescending(y => y.IdentificationTimestamp).FirstOrDefaultAsync();

            // If no row is found, nothing is written. Otherwise the model takes that row's Id
            // before Update, so the existing row is addressed, and the passed model is changed in
            // place.
            if(iden != null)
            {
                model.Id = iden.Id;
                await Update(model);
            }
        }

        public async Task Logout()
        {
            var loginId = GetLoginId();
            var db = await GetDatabaseConnection<TimeIdentificationsModel>().ConfigureAwait(false);
            // Removes every identification of the current login.
            await db.Table<TimeIdentificationsModel>().DeleteAsync(x => x.LoginId == loginId);
        }
    }
}
