/*
 * Loads and saves a user's UserPreference record through the repository, using a unit of work.
 * SavePreference takes the username from the Xamarin.Essentials "username" preference and not from
 * the object passed in. It adds a record when none exists for that user and otherwise updates the
 * existing one. Each write runs on a Task.Run task and blocks until it finishes.
 */
using System;
using RealmClone;
using System.Linq;
using DorvoRix.Models;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using DorvoRix.Persistence.Infrastructure;
using DorvoRix.Persistance.Infrastructure;

namespace DorvoRix.Services.UserPreferences
{
    public class UserPreferences : IUserPreferences
    {
        private readonly IRepository _repository;

        public UserPreferences(IRepository repository)
        {
            _repository = repository;
        }

        public UserPreference GetUserPreference(string username)
        {
            UserPreference userPreference = new UserPreference();
            // The new UserPreference above is always replaced by the query result. The match is an
            // exact, case-sensitive Username.Equals.
            using (UnitOfWork.Start())
                userPreference = _repository.GetAll<UserPreference>()
                    .FirstOrDefault(s => s.Username.Equals(username)).Clone();

            return userPreference;
        }

        public void SavePreference(UserPreference preference)
        {
            // When no username is stored this is the empty string, so preferences are saved and
            // looked up under "".
            string username = Preferences.Get("username", string.Empty);
            // Changes the caller's object: any Username it already carried is overwritten.
            preference.Username = username;
            UserPreference existingPref = GetUserPreference(username);
            if (existingPref == null)
            {
                Task task = Task.Run(() =>
                {
                    using (var uow = UnitOfWork.Start())
                    {
                        _repository.Add(preference);
                        uow.Complete();
                    }
                });
                // Wait makes the save synchronous. Exceptions thrown inside the task reach the
                // caller as an AggregateException.
                task.Wait();
            }

            else
            {
                // Copying the existing Id makes SaveOrUpdate target that user's current record
                // instead of adding a second one.
                preference.Id = existingPref.Id;
                Task task = Task.Run(() =>
                {
                    using (var uow = UnitOfWork.Start())
                    {
                        _repository.SaveOrUpdate(preference);
                        uow.Complete();
                    }
                });
                task.Wait();
            }
        }
    }
}
