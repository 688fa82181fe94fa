/*
 * Maps a check-in state to a single-character glyph string. SUBMITTED, REJECTED and PENDING each
 * get their own glyph. Every other state and every non-state value, including null, share one
 * fallback glyph.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Globalization;
using Time.Resources;
using Xamarin.Forms;

namespace Time.Converters
{
    public class CheckinStatusToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is CheckinState state)
            {
                switch (state)
                {
                    case CheckinState.SUBMITTED:
                        return "\uf00c";
                    case CheckinState.REJECTED:
                        return "\uf06a";
                    case CheckinState.PENDING:
                        return "\uf017";
                    // This is the same fallback glyph returned for non-state values below.
                    default:
                        return "\uf059";
                }

            }
            return "\uf059";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
