/*
 * Gets a user's UserPreference by user name and saves one.
 */
using DorvoRix.Models;

namespace DorvoRix.Services.UserPreferences
{
  public interface IUserPreferences
  {
    UserPreference GetUserPreference(string username);

    void SavePreference(UserPreference preference);
  }
}
