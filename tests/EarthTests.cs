/*
 * Tests MapLink distances in metres, MapCartesian conversions between angles and axes, and
 * MapLocation string parsing, change events and cloning.
 */
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class EarthTests
    {
        [Fact]
        public void MapLink_DistanceIsTheGreatCircleInMetres()
        {
            var start = new MapLocation(-37.8136, 144.9631);
            var link = new MapLink(start, new MapLocation(-33.8688, 151.2093));

            // The Melbourne to Sydney great circle on a 6371000 m sphere comes to about 713 km.
            Assert.InRange(link.Distance, 713000, 714000);

            // Setting Finish changes Distance: one degree of latitude is 6371000 × π / 180 ≈
            // 111195 m.
            link.Finish = new MapLocation(-36.8136, 144.9631);
            Assert.InRange(link.Distance, 111190, 111200);
        }

        [Fact]
        public void MapCartesian_ConvertsBothWays()
        {
            // At latitude 0 and longitude 90 the whole radius lies on the Y axis, in metres with
            // Meter.
            var onEquator = new MapCartesian(0, 90, MapDistanceUnitsEnum.Meter);
            Assert.Equal(6371000, onEquator.Y, 6);
            Assert.Equal(0, onEquator.X, 6);

            var point = new MapCartesian(-33.8688, 151.2093);
            // Without a unit the radius is 1, one Earth radius.
            Assert.Equal(1, point.R);
            Assert.Equal(-33.8688, point.Latitude, 9);
            // Longitude comes from the axes' ratio, so it survives a change of unit.
            Assert.Equal(151.2093, new MapCartesian((MapPoint3D)point, MapDistanceUnitsEnum.Meter).Longitude, 9);
            // Z equal to the distance from the axis in XY gives atan(1/1) = 45 degrees.
            Assert.Equal(45, new MapCartesian(1, 0, 1).Latitude, 9);
        }

        [Fact]
        public void MapLocation_ParsesRaisesChangesAndClones()
        {
            var location = new MapLocation("-33.5,151.25");
            var changes = 0;
            location.OnLocationChanged += () => changes++;

            Assert.True(location.Initialized);
            // The latitude is padded to three integer digits in ToString.
            Assert.Equal("-033.5, 151.25", location.ToString());

            location.Latitude = -33.5;
            location.Longitude = 151;
            var clone = location.Clone();
            clone.Latitude = 0;
            // Re-setting the same latitude raises nothing, and editing the clone leaves the
            // original alone, so only the longitude change counts.
            Assert.Equal(1, changes);
            Assert.Equal(-33.5, location.Latitude);

            Assert.False(new MapLocation("x,1").Initialized);
            Assert.False(new MapLocation("12").Initialized);
            // A parsed 0,0 counts as an empty location.
            Assert.True(new MapLocation("0,0").IsLocationEmpty);
            // Parsing is expected to give the same value inside TestCulture.CommaDecimals.
            TestCulture.CommaDecimals(() => Assert.Equal(151.25, new MapLocation("-33.5,151.25").Longitude));
        }
    }
}
