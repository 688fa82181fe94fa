/*
 * Abstract file helper that leaves path lookup, asset listing and copying, stream opening and
 * creation times to platform subclasses. It implements opening files with the system launcher
 * itself. The byte-array overload writes the data into the cache directory and then hands that
 * path to the path overload.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using DorvoRix.Interfaces;
using Xamarin.Essentials;

namespace DorvoRix.Utils.Helpers
{
    public abstract class XamarinFileHelper : IFileHelper
    {
        public abstract string GetLocalFilePath(string filename);
        public abstract string[] GetFilesNamesFromAssetFolder(string folderName);
        public abstract Stream GetFileStream(string filename);
        public abstract void CopyAssetFile(string filename, string destinationPath);

        public abstract void CopyAssetFolder(string sourceFolder, string destinationPath);

        public abstract DateTime GetCreationTime(string filepath);

        public async Task OpenFile(string filepath)
        {
            // GetFullPath makes a relative path absolute against the current directory before the
            // launcher receives it.
            await Launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(Path.GetFullPath(filepath))
            });
        }

        public async Task OpenFile(byte[] data, string fileName, string extension)
        {
            // Only a name with no extension gets one: "report" with "pdf" becomes "report.pdf",
            // while "report.txt" keeps .txt.
            if (!Path.HasExtension(fileName))
            {
                fileName = Path.ChangeExtension(fileName, extension);
            }
            var targetFile = Path.Combine(FileSystem.CacheDirectory, fileName);

            // WriteAllBytes overwrites any cached file with the same name before it is opened.
            File.WriteAllBytes(targetFile, data);

            await OpenFile(targetFile);
        }
    }
}
