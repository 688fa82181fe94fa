// Stands in for what every Android head gives the shared DorvoRix code: the screen's facts and where
// embedded images are found.
using System.IO;
using DorvoRix.Styles;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class PlatformHead
    {
        public static void Register()
        {
            DependencyService.Register<IGuiHelper, GuiHelper>();
        }
    }

    internal sealed class GuiHelper : IGuiHelper
    {
        private const float Density = 3;

        public float DpToPx(int dp) => dp * Density;

        public float PxToDp(int px) => px / Density;

        public string GetResourcesPath(string filename) => "DorvoRix.Resources.Images." + filename;

        public string GetDownloadFolderPath() => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Download");

        public void OpenFileWithDefaultApp(string filename, string contentType) => System.Console.WriteLine($"(opens {filename} as {contentType})");

        public int GetScreenWidth() => 1080;

        public int GetScreenHeight() => 1920;
    }
}
