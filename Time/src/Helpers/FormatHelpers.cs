/*
 * Turns distances, status start times, dates and durations into display text. Unit abbreviations
 * come from the Strings resources, and the 24-hour choice is read per call from IDateTimeSettings
 * through App.ServiceProvider. Date text follows the current culture's patterns, cut down to
 * shorter forms.
 */
using Time.Utils;

namespace Time.Helpers
{
    using System;
    using System.Globalization;
    using static Microsoft.Extensions.DependencyInjection.ServiceProviderServiceExtensions;
    using Time.Resources;

    public static class FormatHelpers
    {
        /// <summary>
        /// Read once when the class is initialized, so a later change of UI culture does not change
        /// these abbreviations.
        /// </summary>
        private static readonly string HOURS = Strings.hours_abr;
        private static readonly string MINUTES = Strings.minutes_abr;
        private static readonly string KILOMETER = Strings.kilometer_abr;

        public static string FormatDistanceToKilometers(int distanceInMeters)
        {
            double dim = distanceInMeters;
            // Below 10 km one decimal is kept and above it none, so 2345 m gives "2.3" and 12600 m
            // gives "13", using the current culture's decimal separator.
            if (dim < 10000)
                return string.Format("{0:0.0}", dim / 1000) + KILOMETER;
            return string.Format("{0:0}", dim / 1000) + KILOMETER;
        }

        public static string FormatStartTimeStatus(DateTime startTime)
        {
            var is24HoursNotation = App.ServiceProvider.GetRequiredService<IDateTimeSettings>().Is24HourNotation();
            var now = DateTime.Now;
            // The time always comes first; a date line is added only when the start falls on
            // another day.
            var startTimeString = startTime.ToString(is24HoursNotation ? "HH:mm" : "h:mm tt");
            // Add formatting to date, that was not skipped
            if (startTime.Date != now.Date)
            {
                var datePattern = CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern;
                // Replacing MMMM with MMM switches the culture's month-day pattern from the full
                // month name to the abbreviated one.
                datePattern = datePattern.Replace("MMMM", "MMM");
                startTimeString += "\n" + startTime.ToString(datePattern, CultureInfo.CurrentCulture);
                if (startTime.Year != now.Year)
                {
                    // The year is appended only when it differs from the current year, so
                    // same-year dates stay short.
                    startTimeString += " " + startTime.Year;
                }
            }
            return startTimeString;
        }

        public static string FormatStartTimeStatusShort(DateTime startTime)
        {
            var is24HoursNotation = App.ServiceProvider.GetRequiredService<IDateTimeSettings>().Is24HourNotation();
            var now = DateTime.Now;
            return startTime.ToString(is24HoursNotation ? "HH:mm" : "h:mm tt");
        }

        /// <summary>
        /// Format date with localized date pattern e.g. pattern is ",dd.MM.yy" for Germany format from Germany will be "01.01.20"
        /// </summary>
        /// <param name="startTime"></param>
        /// <returns></returns>
        public static string FormatDate(this DateTime startTime)
        {
            // Uses the current culture at call time, so the same date prints differently per
            // device language.
            return startTime.ToString(GetDatePatternWithoutWeekday(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Returns the longest date pattern without weekday.
        /// </summary>
        /// <returns>The date pattern without weekday.</returns>
        /// <param name="cultureInfo">Culture info.</param>
        private static string GetDatePatternWithoutWeekday(CultureInfo cultureInfo)
        {
            // Picks the longest standard pattern that appears inside LongDatePattern and contains
            // no weekday token; for example, if the long pattern is "dddd, d MMMM yyyy" and the
            // list holds "d MMMM yyyy", that one wins.
            var allDatePattersn = cultureInfo.DateTimeFormat.GetAllDateTimePatterns();
            var longDatePattern = cultureInfo.DateTimeFormat.LongDatePattern;
            var selectedDatePatter = string.Empty;
            foreach (var datePattern in allDatePattersn)
            {
                if (longDatePattern.Contains(datePattern) &&
                    !datePattern.Contains("ddd") &&
                    !datePattern.Contains("dddd") &&
                    datePattern.Length > selectedDatePatter.Length)
                {
                    selectedDatePatter = datePattern;
                }
            }
            if (string.IsNullOrEmpty(selectedDatePatter))
                return longDatePattern; // fallback
            return selectedDatePatter;
        }

        /// <summary>
        /// Formats a timespan to HH MM
        /// </summary>
        /// <param name="span">Input timespan</param>
        /// <returns>Formatted string representing the input</returns>
        public static string FormatTimespan(TimeSpan span)
        {
            // %h gives only the hours component, 0 to 23, not total hours.
            var h = span.ToString("%h");
            if (span.TotalMilliseconds >= 500)
                span.Add(TimeSpan.FromMinutes(1));
            // %m gives the minutes component, 0 to 59; seconds are dropped.
            var m = span.ToString("%m");
            var s = "";
            if (h != "0" || span.Days > 0)
            {
                // Whole days are folded into the hour count, so 1 day 3 h 5 m gives 27 hours and 5
                // minutes.
                h = (span.Days * 24 + span.Hours).ToString();
                s = s + h + HOURS;
            }
            // Minutes are shown when there is no hour part or they are nonzero, so 2 h 0 m prints
            // only hours and a zero span prints 0 minutes.
            if (s == "" || m != "0")
            {
                if (s != "")
                    s += " ";
                s = s + m + MINUTES;
            }
            return s;
        }
    }
}
