/*
 * Platform file access: local paths, listing and copying bundled assets, streams and creation
 * times. Files can be opened by path or from bytes plus a name and extension.
 */
using System.IO;
using System.Threading.Tasks;

namespace DorvoRix.Interfaces
{
    public interface IFileHelper
    {
        string GetLocalFilePath(string filename);

        string[] GetFilesNamesFromAssetFolder(string folderName);

        Stream GetFileStream(string filename);
        void CopyAssetFile(string filename, string destinationPath);
        void CopyAssetFolder(string sourceFolder, string destinationPath);

        System.DateTime GetCreationTime(string filepath);

        Task OpenFile(string filepath);

        Task OpenFile(byte[] data, string fileName, string extensions);
    }
}
