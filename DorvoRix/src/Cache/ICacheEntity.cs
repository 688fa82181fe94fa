/*
 * Gives cached items a settable key of type TKey.
 */
namespace DorvoRix.Cache
{
    public interface ICacheEntity<TKey>
    {
        TKey Id { get; set; }
    }
}
