using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class ResolverDataTests
    {
        [Fact]
        public void Normalize_StripsCountryPostcodeStateAndSuburbFromTheLine()
        {
            var data = new ResolverData { AddressLine = "1 Main St Sydney NSW 2000 Australia", Suburb = "Sydney", State = "NSW", Postcode = "2000" };

            data.Normalize();

            Assert.Equal("1 MAIN ST", data.AddressLine);
            Assert.Equal("1 MAIN ST SYDNEY NSW 2000", data.ToString());
        }

        [Fact]
        public void Normalize_ShortensATrailingStateWhenNoStateIsGiven()
        {
            var data = new ResolverData { AddressLine = "7 Smith Rd Hobart Tasmania" };

            Assert.Equal("7 SMITH RD HOBART TAS", data.Normalize().AddressLine);
        }

        [Fact]
        public void GetStreetNumberInAddressLine_SkipsTheUnitNumber()
        {
            var found = ResolverData.GetStreetNumberInAddressLine("UNIT 5 3/12 MAIN ST");

            Assert.Equal("3/12 MAIN ST", found.Item1);
            Assert.Equal(7, found.Item2);
            Assert.Equal(19, found.Item3);
        }
    }
}
