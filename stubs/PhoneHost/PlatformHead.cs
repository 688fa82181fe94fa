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
        private static readonly Xamarin.Essentials.DisplayInfo Display = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;

        public float DpToPx(int dp) => dp * (float)Display.Density;

        public float PxToDp(int px) => px / (float)Display.Density;

        public string GetResourcesPath(string filename) => "DorvoRix.Resources.Images." + filename;

        public string GetDownloadFolderPath() => Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Download");

        public void OpenFileWithDefaultApp(string filename, string contentType) => System.Console.WriteLine($"(opens {filename} as {contentType})");

        public int GetScreenWidth() => (int)Display.Width;

        public int GetScreenHeight() => (int)Display.Height;
    }
}
