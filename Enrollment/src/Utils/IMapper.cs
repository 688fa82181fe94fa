/*
 * Maps a TFrom object to a TTo; an existing TTo may be passed in.
 */
namespace Enrollment.Utils
{
    public interface IMapper<in TFrom, TTo>
        where TFrom : class
        where TTo : class
    {
        TTo Map(TFrom from, TTo to = null);
    }
}
