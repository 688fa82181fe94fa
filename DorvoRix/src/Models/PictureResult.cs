using System.IO;

namespace DorvoRix.Models
{
    /// <summary>
    /// A picture taken or picked: where it is stored and its content.
    /// </summary>
    public class PictureResult
    {
        public string Path { get; set; }

        public Stream Stream { get; set; }
    }
}
