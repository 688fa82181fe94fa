// Stand-in for the Xamarin.FFImageLoading package (FFImageLoading core assembly), which no feed here serves.
using System.IO;

namespace FFImageLoading
{
    public static class StreamExtensions
    {
        /// <summary>
        /// All bytes of a MemoryStream whatever its position; any other stream is read from its
        /// current position to the end.
        /// </summary>
        public static byte[] ToByteArray(this Stream stream)
        {
            if (stream is MemoryStream memoryStream)
            {
                return memoryStream.ToArray();
            }

            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
