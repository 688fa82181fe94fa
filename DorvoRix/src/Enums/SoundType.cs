namespace DorvoRix.Enums
{
    /// <summary>
    /// Values follow declaration order, Scan = 0 to Error = 3, so reordering members changes
    /// them.
    /// </summary>
    public enum SoundType
    {
        Scan,
        GoodScan,
        BadScan,
        Error
    }
}
