/*
 * Values are explicit and not consecutive: Location is 0, Asset 10 and Consumable 20.
 */
namespace DorvoRix.Enums
{
    public enum SearchHistoryType
    {
        Location,
        Asset = 10,
        Consumable = 20
    }
}
