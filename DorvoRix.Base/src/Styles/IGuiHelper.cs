/*
 * Declares platform services for converting between dp and pixels, resolving resource and download
 * folder paths, opening files and reporting screen size.
 */
namespace DorvoRix.Styles
{
    public interface IGuiHelper
    {
        float DpToPx(int dp);

        float PxToDp(int px);

        string GetResourcesPath(string filename);

        string GetDownloadFolderPath();

        void OpenFileWithDefaultApp(string filename, string contentType);

        int GetScreenWidth();

        int GetScreenHeight();
    }
}
