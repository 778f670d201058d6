using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapAddressTests
    {
        [Fact]
        public void ToString_ParsedAndUnparsedAddresses()
        {
            var parsed = new MapAddress { StreetNumber = "12", StreetName = "Main", StreetType = "St", Suburb = "Richmond", State = "VIC", Postcode = "3121" };
            var unparsed = new MapAddress { Suburb = "Melbourne", State = "VIC", Postcode = "3000" };

            Assert.Equal("12 Main St Richmond VIC 3121", parsed.ToString());
            Assert.Equal("Melbourne VIC 3000", unparsed.ToString());
            Assert.Equal("Melbourne VIC 3000", unparsed.FullAddress);
        }
    }
}
