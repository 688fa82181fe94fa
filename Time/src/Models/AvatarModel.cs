namespace Time.Models
{
    /// <summary>
    /// A cached avatar of a person or unit; an entry without bytes means none was found.
    /// </summary>
    public class AvatarModel
    {
        public long Id { get; set; }
        public byte[] AvatarByte { get; set; }
        public bool HasAvatar => AvatarByte != null;
    }
}
