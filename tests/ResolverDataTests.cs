/*
 * Checks ResolverData, which upper-cases an Australian address line and removes the country,
 * postcode, state and suburb from it. Its static helpers shorten or remove a state at the end of a
 * line, remove a trailing value, find the street number and street type in a line, and map street
 * types between full and short forms. When an Address is set, Normalize cleans that address
 * instead, and the suburb, postcode and text are then taken from it.
 */
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class ResolverDataTests
    {
        [Fact]
        public void Normalize_StripsCountryPostcodeStateAndSuburbFromTheLine()
        {
            var data = new ResolverData { AddressLine = "1 Main St, Sydney NSW 2000 Australia", Suburb = "Sydney", State = "NSW", Postcode = "2000" };

            data.Normalize();

            Assert.Equal("1 MAIN ST", data.AddressLine);
            // ToString joins the cleaned line with suburb, state and postcode in that order.
            Assert.Equal("1 MAIN ST SYDNEY NSW 2000", data.ToString());
            Assert.Equal("SYDNEY", data.GetSuburb());
            Assert.Equal("2000", data.GetPostcode());
            Assert.True(data.HasData);
        }

        [Fact]
        public void Normalize_StateIsShortenedWhenEmptyAndRemovedWhenSet()
        {
            // With no State set, the full state name at the end is shortened to its code; with
            // State set, it is removed.
            Assert.Equal("7 SMITH RD HOBART TAS", new ResolverData { AddressLine = "7 Smith Rd Hobart Tasmania" }.Normalize().AddressLine);
            // AUSTRALIA inside a state name is not the country word.
            Assert.Equal("10 KING ST ADELAIDE", new ResolverData { AddressLine = "10 King St Adelaide South Australia", State = "SA" }.Normalize().AddressLine);
            Assert.Equal("10 KING ST ADELAIDE SA", new ResolverData { AddressLine = "10 King St Adelaide South Australia" }.Normalize().AddressLine);
            // The country word is only removed near the end of the line.
            Assert.Equal("1 AUSTRALIA AVE HOMEBUSH BAY", new ResolverData { AddressLine = "1 Australia Ave Homebush Bay" }.Normalize().AddressLine);
        }

        [Fact]
        public void Normalize_RemovesSingleAndMultiWordSuburbs()
        {
            // A multi-word suburb at the end is removed as a whole.
            Assert.Equal("5 HIGH ST", new ResolverData { AddressLine = "5 High St North Ryde", Suburb = "North Ryde" }.Normalize().AddressLine);
            // A lone single-word suburb inside the line stays; a repeated one loses its last occurrence.
            Assert.Equal("1 MANLY RD BALGOWLAH", new ResolverData { AddressLine = "1 Manly Rd Balgowlah", Suburb = "Manly" }.Normalize().AddressLine);
            Assert.Equal("1 MANLY RD", new ResolverData { AddressLine = "1 Manly Rd Manly", Suburb = "Manly" }.Normalize().AddressLine);
        }

        [Fact]
        public void Normalize_WithAddressCleansOnlyTheAddress()
        {
            var address = new MapAddress { StreetNumber = " 12a.", StreetName = "main,  street", StreetType = null, Suburb = "richmond;", State = "vic", Postcode = "3121 " };
            var data = new ResolverData { Address = address, AddressLine = "ignored line", Suburb = "OTHER", Postcode = "9999" };

            data.Normalize();

            // The street number is trimmed and loses its dot but keeps its lower-case letter,
            // while the other fields are upper-cased, lose punctuation and have double spaces
            // collapsed; a null street type becomes empty.
            Assert.Equal("12a", address.StreetNumber);
            Assert.Equal("MAIN STREET", address.StreetName);
            Assert.Equal("", address.StreetType);
            Assert.Equal("RICHMOND", address.Suburb);
            // The line is left as it was, and the object's own Suburb and Postcode give way to the
            // address.
            Assert.Equal("ignored line", data.AddressLine);
            Assert.Equal("RICHMOND", data.GetSuburb());
            Assert.Equal("3121", data.GetPostcode());
            Assert.Equal("12a MAIN STREET RICHMOND VIC 3121", data.ToString());
        }

        [Fact]
        public void SimplifyStates_ShortensOrRemovesOnlyATrailingState()
        {
            // With false, a full state name is shortened and a code is kept; by default a trailing
            // state is removed, even after a comma, and one at the start stays.
            Assert.Equal("1 X ST NSW", ResolverData.SimplifyStates("1 X ST NEW SOUTH WALES", false));
            Assert.Equal("1 X ST NSW", ResolverData.SimplifyStates("1 X ST NSW", false));
            Assert.Equal("1 X ST", ResolverData.SimplifyStates("1 X ST NEW SOUTH WALES"));
            Assert.Equal("1 X ST", ResolverData.SimplifyStates("1 X ST, WA"));
            Assert.Equal("NSW 1 X ST", ResolverData.SimplifyStates("NSW 1 X ST"));
        }

        [Fact]
        public void RemoveLast_RemovesOnlyASeparatedEnding()
        {
            // The value goes only when it ends the line after a separator and is not the whole
            // line; a value inside the line, an empty value or one longer than the line leaves the
            // line as it was.
            Assert.Equal("1 MAIN ST SYDNEY", ResolverData.RemoveLast("1 MAIN ST SYDNEY, 2000", "2000"));
            Assert.Equal("X2000", ResolverData.RemoveLast("X2000", "2000"));
            Assert.Equal("2000", ResolverData.RemoveLast("2000", "2000"));
            Assert.Equal("1 2000 ST", ResolverData.RemoveLast("1 2000 ST", "2000"));
            Assert.Equal("1 ST", ResolverData.RemoveLast("1 ST", ""));
            Assert.Equal("00", ResolverData.RemoveLast("00", "2000"));
        }

        [Fact]
        public void HasData_IgnoresCountryAndEmptyAddress()
        {
            // Country and an empty MapAddress do not count as data, but a postcode or any filled
            // address field does.
            Assert.False(new ResolverData().HasData);
            Assert.False(new ResolverData { Country = "AU", Address = new MapAddress() }.HasData);
            Assert.True(new ResolverData { Postcode = "3000", Address = new MapAddress() }.HasData);
            Assert.True(new ResolverData { Address = new MapAddress { Suburb = "X" } }.HasData);
        }

        [Fact]
        public void GetStreetNumberInAddressLine_SkipsTheUnitNumber()
        {
            var found = ResolverData.GetStreetNumberInAddressLine("UNIT 5 3/12 MAIN ST");

            // Item2 and Item3 are the start and end index of the match: "UNIT 5 " is 7 characters
            // and the line is 19 long, so the unit number is skipped and the match runs to the end
            // of ST.
            Assert.Equal("3/12 MAIN ST", found.Item1);
            Assert.Equal(7, found.Item2);
            Assert.Equal(19, found.Item3);
        }

        [Fact]
        public void GetStreetNumberInAddressLine_NeedsAStreetTypeAfterTheNumber()
        {
            // Ranges and letter suffixes count as street numbers, and the match stops at the
            // street type, leaving out a trailing postcode; without a street type, or on empty
            // input, the result is null.
            Assert.Equal("12-14 SMITH STREET", ResolverData.GetStreetNumberInAddressLine("12-14 SMITH STREET").Item1);
            Assert.Equal("12A SMITH ST", ResolverData.GetStreetNumberInAddressLine("12A SMITH ST 2000").Item1);
            Assert.Null(ResolverData.GetStreetNumberInAddressLine("12 SMITH"));
            Assert.Null(ResolverData.GetStreetNumberInAddressLine(""));
        }

        [Fact]
        public void StreetTypes_AreLookedUpBothWays()
        {
            var data = new ResolverData();

            // Lookup ignores case and knows both short and full names; it returns the index of the
            // type word, 0 at the start and -1 when there is none.
            Assert.Equal(5, ResolverData.GetStreetTypePosInAddressLine("MAIN st"));
            Assert.Equal(5, ResolverData.GetStreetTypePosInAddressLine("MAIN STREET"));
            Assert.Equal(0, ResolverData.GetStreetTypePosInAddressLine("ST"));
            Assert.Equal(-1, ResolverData.GetStreetTypePosInAddressLine("MAIN FOO"));
            Assert.Equal(-1, ResolverData.GetStreetTypePosInAddressLine(""));
            // Cr expands to CRESCENT while CRESCENT shortens to CRS, and unknown types come back
            // unchanged in their own case.
            Assert.Equal("CRESCENT", data.GetFullStreetType("Cr"));
            Assert.Equal("Foo", data.GetFullStreetType("Foo"));
            Assert.Equal("CRS", data.GetShortStreetType("crescent"));
            Assert.Equal("Foo", data.GetShortStreetType("Foo"));
        }
    }
}
