using System;
using System.Collections.Generic;
using System.Globalization;
using DorvoRix.Converters;
using Xamarin.Forms;
using Xunit;

namespace DorvoRix.Tests.FrameworkServices
{
    [Collection("FrameworkServices")]
    public class ConverterTests
    {
        private static object Convert(IValueConverter converter, object value, object parameter = null, Type targetType = null)
        {
            return converter.Convert(value, targetType ?? typeof(object), parameter, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void VisibilityConvertersTellEmptyFromFilled()
        {
            Assert.Equal(true, Convert(new IntIsZeroConverter(), 0));
            Assert.Equal(false, Convert(new IntIsZeroConverter(), 3));
            Assert.Equal(true, Convert(new IntIsNotZeroConverter(), 3));
            Assert.Equal(false, Convert(new LongIsNotZeroConverter(), 0L));
            Assert.Equal(true, Convert(new CollectionNullOrEmptyConverter(), new List<string>()));
            Assert.Equal(true, Convert(new CollectionNullOrEmptyConverter(), null));
            Assert.Equal(true, Convert(new CollectionNotNullOrEmptyConverter(), new[] { "a" }));
            Assert.Equal(true, Convert(new StringNullOrEmptyBoolConverter(), ""));
            Assert.Equal(false, Convert(new StringNotNullOrEmptyBoolConverter(), null));
            Assert.Equal(true, Convert(new IsNullConverter(), null));
            Assert.Equal(true, Convert(new IsNotNullConverter(), new object()));
        }

        [Fact]
        public void InverseBoolNegatesBothWays()
        {
            var converter = new InverseBoolConverter();

            Assert.Equal(false, Convert(converter, true));
            Assert.Equal(true, Convert(converter, null));
            Assert.Equal(true, converter.ConvertBack(false, typeof(bool), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void MultiConvertersNeedAllOrOneTrue()
        {
            var allTrue = new AllTrueMultiConverter();
            var oneTrue = new OneTrueMultiConverter();

            Assert.Equal(true, allTrue.Convert(new object[] { true, true }, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, allTrue.Convert(new object[] { true, false }, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, allTrue.Convert(new object[0], typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(true, oneTrue.Convert(new object[] { false, true }, typeof(bool), null, CultureInfo.InvariantCulture));
            Assert.Equal(false, oneTrue.Convert(new object[] { false, "true" }, typeof(bool), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ValueConvertersCompareAndPick()
        {
            Assert.Equal(true, Convert(new IntIsValueConverter(), 2, "2"));
            Assert.Equal(true, Convert(new IntIsNotValueConverter(), 2, "3"));
            Assert.Equal("b", Convert(new KeyValuePairToValueConverter(), new KeyValuePair<int, string>(1, "b")));
            Assert.Equal("first", Convert(new FirstValidationErrorConverter(), new List<string> { "first", "second" }));
            Assert.Null(Convert(new FirstValidationErrorConverter(), new List<string>()));
            Assert.Equal("Name: ", Convert(new ColonSpaceConverter(), "Name"));
            Assert.Equal(0, Convert(new NullToZeroConverter(), null));
        }

        [Fact]
        public void EnumAndRadiusFollowTheTargetType()
        {
            var intEnum = new IntEnumConverter();

            Assert.Equal(2, Convert(intEnum, DayOfWeek.Tuesday));
            Assert.Equal(DayOfWeek.Friday, intEnum.ConvertBack(5, typeof(DayOfWeek), null, CultureInfo.InvariantCulture));
            Assert.Equal(new CornerRadius(20), Convert(new RadiusConverter(), 40d, targetType: typeof(CornerRadius)));
            Assert.Equal(20f, Convert(new RadiusConverter(), 40d, targetType: typeof(float)));
        }

        [Fact]
        public void StringToColorReadsHexAndNames()
        {
            var converter = new StringToColorConverter();

            Assert.Equal(Color.FromHex("#FF0000"), Convert(converter, "#FF0000"));
            Assert.Equal(Color.Green, Convert(converter, "Green"));
            Assert.Equal(Color.Default, Convert(converter, ""));
        }

        [Fact]
        public void EventArgsConvertersTakeTheItemOut()
        {
            var item = new object();

            Assert.Same(item, Convert(new SelectedItemEventArgsToSelectedItemConverter(), new SelectedItemChangedEventArgs(item, 0)));
            Assert.Same(item, Convert(new ItemAppearingEventArgsToItemAppearingConverter(), new ItemVisibilityEventArgs(item, 0)));
        }

        [Fact]
        public void DateTimeUsesTheGivenFormat()
        {
            var date = new DateTime(2024, 3, 9, 14, 5, 0);

            Assert.Equal("09-03-2024", Convert(new DateTimeToStringConverter(), date, "dd-MM-yyyy"));
        }
    }
}
