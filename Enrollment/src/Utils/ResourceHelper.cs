/*
 * Reads embedded resources from the assembly that defines the given object's runtime type, either
 * fully into a byte array or as an open stream.
 */
using System.IO;

namespace Enrollment.Utils
{
    public class ResourceHelper
    {
        public static byte[] ReadFileBytes(string path, object instance)
        {
            Stream? fileStream = instance.GetType().Assembly.GetManifestResourceStream(path);
            MemoryStream ms = new MemoryStream();
            fileStream.CopyTo(ms);
            return ms.ToArray();
        }

        public static Stream ReadFileStream(string path, object instance)
        {
            return instance.GetType().Assembly.GetManifestResourceStream(path);
        }
    }
}
