/*
 * Copies a stream from its current position to the end into a new byte array, reading
 * asynchronously in chunks.
 */
using System.IO;
using System.Threading.Tasks;

namespace DorvoRix.Utils
{
    public static class StreamToByteConverter
    {
        public static async Task<byte[]> ReadFully(Stream input)
        {
            // The 16 KB buffer is reused for every read.
            var buffer = new byte[16 * 1024];
            using var ms = new MemoryStream();

            int read;
            // A read of 0 bytes ends the loop, and a partial read writes only its bytes, for
            // example 5000 of the 16384.
            while ((read = await input.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
            }

            return ms.ToArray();
        }
    }
}
