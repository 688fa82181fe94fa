/*
 * Tests conversion between a PTID and a bare tool number plus serial in both directions. Both
 * directions use the same PTID and serial, so together they check a round trip and the
 * manufacturing year read from the serial.
 */
using DorvoRix.Utils.Ixdalin;
using Xunit;

namespace DorvoRix.Tests.Framework
{
    public class IxdalinTests
    {
        // 02 = range 0601; "ABC123" in 6-bit characters after 4 padding bits = 08628D1493;
        // month code 312; ascending number 31 = 0001F.
        private const string Ptid = "0208628D14933120001F";

        [Fact]
        public void PtidGivesBareToolNumberAndSerial()
        {
            var id = new Ixdalin(Ptid).GetIdentification();

            Assert.Equal("0601", id.partNumberRange);
            Assert.Equal("ABC123", id.countNumber);
            Assert.Equal("0601ABC123", id.bareToolNumber);
            Assert.Equal("312000031", id.serialNumber);
            Assert.Equal("12", id.manufacturingMonth);
            Assert.Equal("2013", id.manufacturingYear);
        }

        [Fact]
        public void BareToolNumberAndSerialGivePtid()
        {
            var id = new Ixdalin("0601ABC123", "312000031").GetIdentification();

            Assert.Equal(Ptid, id.ptid);
            Assert.Equal("2013", id.manufacturingYear);
        }

        [Fact]
        public void UnknownRangeLeavesOnlyTheCountNumber()
        {
            // Ptid with only its first two characters changed, so the range lookup fails while the
            // count number still decodes. The bare tool number is then the count number alone.
            var id = new Ixdalin("AA08628D14933120001F").GetIdentification();

            Assert.Equal("", id.partNumberRange);
            Assert.Equal("ABC123", id.bareToolNumber);
        }
    }
}
