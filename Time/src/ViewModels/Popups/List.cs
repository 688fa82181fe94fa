/*
 * Four popup list choices: nearby, recent, all and search.
 */
namespace Time.ViewModels.Popups
{
    public enum List
    {
        Nearby,
        Recent,
        All,
        Search
    }
}
