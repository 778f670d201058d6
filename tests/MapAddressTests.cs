/*
 * Tests how MapAddress builds its text, splits AddressLine, clones and normalizes, sorts, reads
 * and writes parts by name, and reports empty and resolved states.
 */
using System.Collections.Generic;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapAddressTests
    {
        [Fact]
        public void ToString_ParsedAndUnparsedAddresses()
        {
            var parsed = new MapAddress { Unit = "3", StreetNumber = "12", StreetName = "Main", StreetType = "St", Suburb = "Richmond", City = "Melbourne", State = "VIC", StateName = "Victoria", Postcode = "3121" };
            var unparsed = new MapAddress { Suburb = "Melbourne", State = "VIC", Postcode = "3000" };

            // Unit comes first, StateName replaces State, and City is not printed.
            Assert.Equal("3 12 Main St Richmond Victoria 3121", parsed.ToString());
            Assert.Equal("Melbourne VIC 3000", unparsed.ToString());
            Assert.Equal("Melbourne VIC 3000", unparsed.FullAddress);

            var line = new MapAddress { AddressLine = "12 Main St Richmond VIC 3121", Suburb = "Richmond", State = "VIC", Postcode = "3121" };
            // A set AddressLine is printed as it stands, not rebuilt from the parts.
            Assert.Equal("12 Main St Richmond VIC 3121", line.ToString());
        }

        [Fact]
        public void AddressLine_PutsTheWholeLineIntoStreetName()
        {
            var address = new MapAddress { StreetNumber = "12", StreetName = "Main", StreetType = "St" };
            var changes = new List<string>();
            address.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            // The getter joins number, name and type when no line has been set.
            Assert.Equal("12 Main St", address.AddressLine);
            // Setting the same text raises no PropertyChanged.
            address.AddressLine = "12 Main St";
            Assert.Empty(changes);

            address.AddressLine = "7 High Rd";
            // The notifications arrive in this exact order.
            Assert.Equal(new[] { "StreetType", "StreetNumber", "StreetName", "AddressLine" }, changes);
            Assert.Equal("7 High Rd", address.StreetName);
            // The whole line lands in StreetName, and StreetNumber becomes empty rather than null.
            Assert.Equal("", address.StreetNumber);
        }

        [Fact]
        public void InitAndClone_CopyAndNormalize()
        {
            var source = new MapAddress(null, false) { StreetName = " Main ", Country = "AUSTRALIA", Latitude = -37.8, Longitude = 145, Probability = 90, IsUserAddress = true, StateName = "Victoria", CountryName = "Australia" };
            source.MapArea = new MapArea(144, -37, 146, -38);
            source.NavigationPosition = new MapLocation(-37.8, 145);
            source.DisplayPosition = new MapLocation(-37.9, 145.1);
            source.Suburb = null;

            // Clone normalizes the copy: trimmed StreetName, null Suburb as empty, and AUSTRALIA
            // as AU; the source keeps " Main ".
            var copy = (MapAddress)source.Clone();

            Assert.Equal("Main", copy.StreetName);
            Assert.Equal("", copy.Suburb);
            Assert.Equal("AU", copy.Country);
            Assert.Equal(-37.8, copy.Latitude);
            Assert.Equal(90, copy.Probability);
            Assert.True(copy.IsUserAddress);
            Assert.Equal("Victoria", copy.StateName);
            Assert.Equal("Australia", copy.CountryName);
            // The areas are compared by IsEqual, not by reference.
            Assert.True(copy.MapArea.IsEqual(source.MapArea));
            Assert.Equal(-37.8, copy.NavigationPosition.Latitude);
            Assert.Equal(145.1, copy.DisplayPosition.Longitude);
            Assert.Equal(" Main ", source.StreetName);

            // Init(null) resets parts, position and Probability.
            copy.Init(null);
            Assert.True(copy.IsEmpty);
            Assert.True(copy.IsLocationEmpty);
            Assert.Equal(0, copy.Probability);
        }

        [Fact]
        public void CompareTo_SortsByDescendingProbability()
        {
            var low = new MapAddress { Probability = 50 };
            var high = new MapAddress { Probability = 90 };
            var list = new List<MapAddress> { low, high };

            // Sort goes through CompareTo, which puts the higher probability first.
            list.Sort();

            Assert.Equal(new[] { high, low }, list);
            Assert.Equal(0, low.CompareTo(new MapAddress { Probability = 50 }));
            // Null or a non-address compares as 1.
            Assert.Equal(1, high.CompareTo(null));
            Assert.Equal(1, high.CompareTo("not an address"));
        }

        [Fact]
        public void GetAndSet_ByName()
        {
            var address = new MapAddress { Latitude = 1.5 };
            var changes = 0;
            address.PropertyChanged += (s, e) => changes++;

            // Names are trimmed and case-insensitive; unparsable text leaves latitude at 1.5.
            address.Set(" latitude ", "abc");
            address.Set("unknown", "x");
            address.Set("Suburb", "Richmond");
            // The repeated Suburb value raises no second event, so only Suburb and Probability
            // change below.
            address.Set("Suburb", "Richmond");
            address.Set("PROBABILITY", "75");
            // A string that is not a location leaves NavigationPosition null.
            address.Set("NavigationPosition", "not a location");

            Assert.Equal(1.5, address.Get("LATITUDE"));
            Assert.Equal("Richmond", address.Get(" suburb "));
            Assert.Equal(75, address.Get("Probability"));
            // An unknown or null name reads as "?".
            Assert.Equal("?", address.Get("unknown"));
            Assert.Equal("?", address.Get(null));
            Assert.Null(address.NavigationPosition);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void EmptyAndResolvedStates()
        {
            // A white-space-only Country still counts as empty.
            var address = new MapAddress { Country = " " };
            Assert.True(address.IsEmpty);
            Assert.True(address.IsLocationEmpty);
            Assert.False(address.IsResolved);

            address.Latitude = 0;
            address.Longitude = 0;
            // A 0, 0 position does not resolve the address.
            Assert.False(address.IsResolved);

            address.Longitude = 145;
            address.City = "Melbourne";
            Assert.True(address.IsResolved);
            Assert.False(address.IsEmpty);
        }
    }
}
