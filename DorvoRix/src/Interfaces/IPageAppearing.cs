/*
 * Callbacks for when a page appears and disappears.
 */
namespace DorvoRix.Interfaces
{
    public interface IPageAppearing
    {
        void OnAppearing();
        void OnDisappearing();
    }
}
