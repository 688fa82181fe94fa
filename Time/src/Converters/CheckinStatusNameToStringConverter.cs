/*
 * Turns a check-in state into a localized label from the Strings resources, with one entry for
 * each of the five listed states. Every other input falls back to Strings.checkinUnknown, so the
 * binding never gets a raw enum value. This covers unlisted enum values, non-state objects and
 * null.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Globalization;
using Time.Resources;
using Xamarin.Forms;

namespace Time.Converters
{
    public class CheckinStatusNameToStringConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is CheckinState state)
            {
                switch (state)
                {
                    case CheckinState.PENDING:
                        return Strings.checkinPending;
                    case CheckinState.SUBMITTED:
                        return Strings.checkinSubmitted;
                    case CheckinState.UNCERTAIN:
                        return Strings.checkinUncertain;
                    case CheckinState.REJECTED:
                        return Strings.checkinRejected;
                    case CheckinState.NOT_FOUND:
                        return Strings.checkinNotFound;
                    // Catches CheckinState values outside the five cases listed above.
                    default:
                        return Strings.checkinUnknown;
                }

            }
            return Strings.checkinUnknown;
        }

        /// <summary>
        /// The conversion is one-way, and ConvertBack throws if a binding pushes a value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
