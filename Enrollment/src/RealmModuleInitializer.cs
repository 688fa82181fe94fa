/*
 * The ModuleInitializer attribute makes the runtime call Initialize when this module loads. It
 * adds three model types to Realm's default schema types.
 */
using Enrollment.Models;
using Realms.Schema;
using DorvoRix.Models;
using Xamarin.Forms;

internal class RealmModuleInitializer
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    public static void Initialize()
    {
        RealmSchema.AddDefaultTypes(new[]
        {
            typeof(UserLocation),
            typeof(SearchHistory),
            typeof(UserPreference),
        }
        );
    }
}
