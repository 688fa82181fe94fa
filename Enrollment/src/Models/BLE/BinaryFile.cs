namespace Enrollment.Models.BLE
{
    /// <summary>
    /// The image written to a tag: a 4-byte header (the target address) followed by the data.
    /// </summary>
    public class BinaryFile
    {
        public byte[] Content { get; }

        public BinaryFile(byte[] content)
        {
            Content = content;
        }
    }
}
