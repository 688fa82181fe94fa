/*
 * Subclasses DatePicker without adding members, so it behaves exactly like DatePicker unless other
 * code targets this type.
 */
using Xamarin.Forms;

namespace Time.CustomComponents
{
    public class ColoredDatePicker : DatePicker
    {
        public ColoredDatePicker() : base()
        {
            
        }
    }
}
