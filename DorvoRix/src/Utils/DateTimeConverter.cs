using System;

namespace DorvoRix.Utils
{
    /// <summary>
    /// Dates as the back end sends them in custom field values: milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static class DateTimeConverter
    {
        /// <summary>
        /// The moment in UTC; callers turn it to local time for display.
        /// </summary>
        public static DateTime ToDateTime(long milliseconds)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).UtcDateTime;
        }

        /// <summary>
        /// A local or unspecified time is taken as local time, a UTC one as it is.
        /// </summary>
        public static long ToLong(DateTime dateTime)
        {
            return new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeMilliseconds();
        }
    }
}
