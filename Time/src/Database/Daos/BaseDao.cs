/*
 * Provides generic SQLite data access for one table type per subclass, through a lazily opened
 * async connection. The database file sits in the app data directory and is opened with a
 * configured key. Every operation first awaits GetDatabaseConnection, which creates the table the
 * first time that type is used on the connection, and only then runs its query. The signed-in
 * login is read from a session service, so subclasses can scope rows to the current login through
 * GetLoginId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using Time.Services.Session;
using Xamarin.Essentials;
using static Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions;

namespace Time.Database.Daos
{
    public abstract class BaseDao<T> where T : new()
    {

        /// <summary>
        /// Resolved once when the type is initialized, so App.ServiceProvider must be built before
        /// any DAO is first touched; being static in a generic class, this field and the ones below
        /// exist separately for each closed BaseDao&lt;T&gt;.
        /// </summary>
        private static readonly ISessionService session = App.ServiceProvider.GetRequiredService<ISessionService>();
        private static SQLiteAsyncConnection DatabaseConnection
        {
            get { return databaseConectionHolder.Value; }
        }

        private static readonly string databasePath = System.IO.Path.Combine(FileSystem.AppDataDirectory, App.DBConfig.Name);

        /// <summary>
        /// The third argument selects storing DateTime values as ticks, and key opens the database
        /// file with App.DBConfig.Key, so a wrong key makes later queries fail rather than this
        /// line.
        /// </summary>
        private static readonly SQLiteConnectionString options = new SQLiteConnectionString(databasePath,
                                                                                            SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache,
                                                                                            true,
                                                                                            key: App.DBConfig.Key,
                                                                                            dateTimeStringFormat: @"yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff");

        /// <summary>
        /// Lazy with its default thread-safety builds the connection only once even under
        /// concurrent first access, and defers opening the file until DatabaseConnection is first
        /// read.
        /// </summary>
        private static readonly Lazy<SQLiteAsyncConnection> databaseConectionHolder = new Lazy<SQLiteAsyncConnection>(() =>
        {
            return new SQLiteAsyncConnection(options);
        });

        /// <summary>
        /// TableMappings holds the mappings the connection has already built, and CreateTablesAsync
        /// adds one, so the setup branch runs only on the first call for each TTable; with
        /// CreateFlags.None the table is created if missing and missing columns are added.
        /// </summary>
        protected static async ValueTask<SQLiteAsyncConnection> GetDatabaseConnection<TTable>()
        {
            var conn = DatabaseConnection;
            if (!conn.TableMappings.Any(x => x.MappedType == typeof(TTable)))
            {
                await conn.EnableWriteAheadLoggingAsync().ConfigureAwait(false);
                await DatabaseConnection.CreateTablesAsync(CreateFlags.None, typeof(TTable)).ConfigureAwait(false);
            }
            return conn;
        }

        /// <summary>
        /// Retrieves login id from session. If not signed in returns null.
        /// </summary>
        /// <returns></returns>
        public long? GetLoginId()
        {
            // A null result flows into subclass queries that compare LoginId, so callers should
            // expect rows matched against a null login when nobody is signed in.
            return session.Login?.Id;
        }

        public async Task<T> SelectFirst()
        {
            var conn = await GetDatabaseConnection<T>().ConfigureAwait(false);
            // Returns default(T), which is null for these table classes, when the table is empty;
            // no ordering is applied, so the row returned follows SQLite's own order.
            return await conn.Table<T>().FirstOrDefaultAsync();
        }

        public async Task<List<T>> SelectAll()
        {
            var conn = await GetDatabaseConnection<T>().ConfigureAwait(false);
            return await conn.Table<T>().ToListAsync();
        }

        /// <summary>
        /// Insert the event and update dependent tables.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<bool> Insert(T data)
        {
            if (data == null)
                return false;
            var conn = await GetDatabaseConnection<T>().ConfigureAwait(false);
            // InsertAsync reports the number of rows added, so success means exactly one row; the
            // auto-increment key is written back onto data.
            return await conn.InsertAsync(data) == 1;
        }

        /// <summary>
        /// Insert the event and update dependent tables.
        /// Insert with NOT REPLACE!!
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<bool> InsertAll(List<T> data)
        {
            if (data == null)
                return false;
            var conn = await GetDatabaseConnection<T>().ConfigureAwait(false);
            // The false argument means the rows are not wrapped in one transaction, so a failure
            // partway leaves the earlier rows stored; an empty list gives 0 == 0 and returns true.
            return await conn.InsertAllAsync(data, false) == data.Count;
        }

        public async Task<T> Update(T data)
        {
            if (data == null)
                return default(T);
            var conn = await GetDatabaseConnection<T>().ConfigureAwait(false);
            // The row is matched by primary key and the changed-row count is discarded, so data
            // comes back even when no row had that key.
            await conn.UpdateAsync(data);
            return data;
        }

        /// <summary>
        /// Delete the event from the table. Can be done even by primary key
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task<int> Delete(T data)
        {
            if (data == null)
                return 0;
            var conn = await GetDatabaseConnection<T>().ConfigureAwait(false);
            // Matches the row by the primary key held in data and returns how many rows were
            // removed, 0 when none matched.
            return await conn.DeleteAsync(data);
        }

        /// <summary>
        /// Delete all entries in database
        /// </summary>
        /// <returns></returns>
        public async Task<int> DeleteTable()
        {
            var conn = await GetDatabaseConnection<T>().ConfigureAwait(false);
            // Removes every row but keeps the table and its mapping, returning the number of rows
            // deleted.
            return await conn.DeleteAllAsync<T>();
        }

        public bool ValidateDate(DateTime? start, DateTime? stop)
        {
            // Returns true when now lies outside the Start/Stop window: a start later than now or
            // a stop earlier than now; a null bound counts as open, so two nulls give false.
            if (((start != null) && (start > DateTime.Now)) || ((stop != null) && (DateTime.Now > stop)))
                return true;
            return false;
        }
    }
}
