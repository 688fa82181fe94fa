// Stand-in for the Xamarin.Essentials package (Launcher): no other app can be opened here, so
// the URI or file is printed to standard output.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public class OpenFileRequest
    {
        public string Title { get; set; }

        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine($"[launcher] open {uri}");
            return Task.CompletedTask;
        }

        public static Task OpenAsync(Uri uri)
        {
            return OpenAsync(uri.ToString());
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            Console.WriteLine($"[launcher] open file {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }
}
