namespace DorvoRix.Enums
{
    /// <summary>
    /// Draveren is 0, so default(Theme) and unset values mean Draveren.
    /// </summary>
    public enum Theme
    {
        Draveren,
        Zalnovel
    }
}
