using DorvoRix.Models;
using Realms.Schema;

/// <summary>
/// Used by the ModuleInitializer.
/// </summary>
internal class RealmModuleInitializer
{
    /// <summary>
    /// Initializes the module.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    public static void Initialize()
    {
        // A persisted model that is not listed here is left out of Realm's default schema.
        RealmSchema.AddDefaultTypes(new[]
        {
            typeof(SearchHistory),
            typeof(UserPreference)
        });
    }
}
