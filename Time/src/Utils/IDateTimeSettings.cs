/*
 * Reports whether 24-hour time notation applies.
 */
namespace Time.Utils
{
    public interface IDateTimeSettings
    {
        bool Is24HourNotation();
    }
}
