/*
 * Lists the sound kinds: scan, good scan, bad scan and error.
 */
namespace DorvoRix.Base.Utils
{
    public enum SoundType
    {
        Scan,
        GoodScan,
        BadScan,
        Error
    }
}
