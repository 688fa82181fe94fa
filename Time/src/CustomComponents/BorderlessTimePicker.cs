/*
 * Subclasses TimePicker without adding members, so it behaves exactly like TimePicker unless other
 * code targets this type.
 */
using Xamarin.Forms;

namespace Time.CustomComponents
{
    public class BorderlessTimePicker : TimePicker
    {
        public BorderlessTimePicker()
        {
        }
    }
}
