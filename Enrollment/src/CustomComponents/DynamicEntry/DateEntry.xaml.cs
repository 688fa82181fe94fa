/*
 * A date entry, optionally with a time of day, for the dynamic entry form, whose value is a long.
 * Reading Value takes the date picker's date and adds the time picker's time when ShowTime is on.
 * It then converts that local time to universal time and to a long. Setting Value or passing a
 * default to the constructor works the other way, filling both pickers in local time.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DorvoRix.Utils;
using DorvoRix.Enums;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateEntry : DynamicEntry
    {
        /// <summary>
        /// Decides whether Value includes the time picker's time of day. When false, the date
        /// picker's value is used as it is.
        /// </summary>
        public bool ShowTime
        {
            get { return showTime; }
            set
            {
                this.showTime = value;
                OnPropertyChanged("ShowTime");
            }
        }
        private bool showTime = true;

        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(DynamicEntry), null, BindingMode.OneWay);

        public DateEntry() : base()
        {
            InitializeComponent();
        }

        public DateEntry(in long id, in InputTypeEnum inputType, in string title, in bool required, in bool editable, in bool checkBoxEditable = false, in Object defaultValue = null, in bool showTime = true) :
                base(id, inputType, title, required, editable, checkBoxEditable, defaultValue)
        {
            InitializeComponent();
            this.ShowTime = showTime;
            if (defaultValue is long value)
            {
                DateTime localDate = DateTimeConverter.ToDateTime(value).ToLocalTime();
                this.DatePicker.NullableDate = localDate;
                this.TimePicker.Time = localDate.TimeOfDay;
            }
        }

        public override Object Value
        {
            get
            {
                DateTime? date = DatePicker.NullableDate;
                if (date != null && ShowTime)
                {
                    // Keeps only the calendar day and adds the picked time of day, so a picked
                    // 14:30 gives 14:30 on that day.
                    date = date.Value.Date.AddTicks(TimePicker.Time.Ticks);
                }

                // An empty date gives a null long, not a default number.
                return date == null ? (long?)null : DateTimeConverter.ToLong(date.GetValueOrDefault().ToUniversalTime());
            }
            set
            {
                if (value is long ticks)
                {
                    DateTime localDate = DateTimeConverter.ToDateTime(ticks).ToLocalTime();
                    DatePicker.NullableDate = localDate;
                    TimePicker.Time = localDate.TimeOfDay;
                }
                else
                {
                    // Null and any value that is not a long land here. The time picker keeps its
                    // last time.
                    DatePicker.NullableDate = null;
                }
            }
        }

        public override void ClearValue()
        {
            Value = null;
            DatePicker.NullableDate = null;
        }
    }
}
