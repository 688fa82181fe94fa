namespace Eco.Models
{
    /// <summary>
    /// The "Database" section of Eco.appsettings.json. Eco keeps no local database, so nothing
    /// reads a member of it.
    /// </summary>
    public class DBConfig
    {
    }
}
