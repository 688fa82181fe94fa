// Stand-in for the Xamarin.CommunityToolkit package (Xamarin.CommunityToolkit.Helpers.XCT), which no feed here serves.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        /// <summary>
        /// Called by a platform head so its linker keeps the toolkit; nothing is to be set up
        /// here, as this stand-in's views need no platform part.
        /// </summary>
        public static void Init()
        {
        }
    }
}
