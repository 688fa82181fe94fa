/*
 * Shows or hides a no-internet dialog, checks connectivity, and adds or removes a connectivity
 * listener.
 */
using System.Threading.Tasks;

namespace DorvoRix.Services.Internet
{
    public interface INoInternetService
    {
        Task ShowNoInternetDialog();

        Task HideNoInternetDialog();

        Task<bool> HasInternet(bool show = true);

        void SetListener(bool show = true);

        void RemoveListener();
    }
}
