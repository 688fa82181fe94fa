/*
 * Lets a date picker hold no date: NullableDate stays null until the user picks a date or one is
 * set, and the two-way NullableDate and the picker's Date update each other through the
 * DateSelected handler and the property-changed callback.
 */
using System;
using Xamarin.Forms;

namespace Enrollment.CustomComponents
{
    /// <summary>
    /// A DatePicker whose date can be empty: NullableDate is null until a date is picked or set.
    /// </summary>
    public class NullableDatePicker : DatePicker
    {
        /// <summary>
        /// Binds two-way by default, so a date picked in the control flows back to the view model
        /// without a Mode in XAML.
        /// </summary>
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(NullableDatePicker), null, BindingMode.TwoWay, propertyChanged: OnNullableDateChanged);

        public DateTime? NullableDate
        {
            get => (DateTime?)GetValue(NullableDateProperty);
            set => SetValue(NullableDateProperty, value);
        }

        public NullableDatePicker()
        {
            DateSelected += (sender, args) =>
            {
                // When the callback below sets Date, DateSelected fires with the same day, so this
                // check keeps NullableDate from being written back to itself.
                if (NullableDate?.Date != args.NewDate)
                {
                    NullableDate = args.NewDate;
                }
            };
        }

        private static void OnNullableDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value leaves Date untouched, so the control keeps showing the last date it
            // had.
            if (newValue is DateTime date)
            {
                ((NullableDatePicker)bindable).Date = date;
            }
        }
    }
}
