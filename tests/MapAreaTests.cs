/*
 * Checks MapArea, a rectangle whose left and right edges are longitudes and whose top and bottom
 * edges are latitudes. The tests parse areas from text, move and resize them in place, zoom them
 * against the static MaxWidth, MaxHeight, MinWidth and MinHeight limits, and check point and area
 * containment. Those limits are shared by every MapArea, so the zoom test sets them and puts them
 * back to zero in a finally block.
 */
using System.Drawing;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapAreaTests
    {
        /// <summary>
        /// Compares all four edges to nine decimal places, so floating-point noise from centring
        /// and zooming does not fail a check.
        /// </summary>
        private static void AssertCorners(MapArea area, double left, double top, double right, double bottom)
        {
            Assert.Equal(left, area.Left, 9);
            Assert.Equal(top, area.Top, 9);
            Assert.Equal(right, area.Right, 9);
            Assert.Equal(bottom, area.Bottom, 9);
        }

        [Fact]
        public void Area_ParsesMovesAndCopies()
        {
            // A fifth value is ignored; fewer than four values, non-numbers or an empty string
            // give null rather than an exception.
            var area = MapArea.ConvertFromString("150,-33,152,-35,99");

            AssertCorners(area, 150, -33, 152, -35);
            Assert.Null(MapArea.ConvertFromString("150,-33,152"));
            Assert.Null(MapArea.ConvertFromString("a,b,c,d"));
            Assert.Null(MapArea.ConvertFromString(""));
            // Run inside TestCulture.CommaDecimals, and dot decimals are still expected to parse
            // to the same numbers.
            TestCulture.CommaDecimals(() => AssertCorners(MapArea.ConvertFromString("150.5,-33.25,152,-35"), 150.5, -33.25, 152, -35));

            var copy = area.Duplicate();
            // Move shifts the area in place: MapLocation(1, 2) adds latitude 1 to top and bottom
            // and longitude 2 to left and right, so 150,-33 becomes 152,-32, while the copy taken
            // before keeps the old place.
            AssertCorners(area.Move(new MapLocation(1, 2)), 152, -32, 154, -34);
            Assert.False(area.IsEqual(copy));
            // MoveTo puts the left-top corner at longitude 20, latitude 10 and keeps the 2 by 2
            // size; CenterTo then centres that size on 0,0.
            AssertCorners(area.MoveTo(new MapLocation(10, 20)), 20, 10, 22, 8);
            AssertCorners(area.CenterTo(new MapLocation(0, 0)), -1, 1, 1, -1);
            Assert.True(copy.IsEqual(new MapArea(150, -33, 152, -35)));
            Assert.Equal(-34, copy.Center.Latitude);
        }

        [Fact]
        public void Size_SetsTheRightBottomCornerFromTheLeftTop()
        {
            var area = new MapArea(0, 10, 20, 2);

            // Longitude 8 becomes the width and latitude -4 a height of 4, both measured from the
            // unchanged left-top corner.
            area.Size(new MapLocation(-4, 8));

            Assert.Equal(10, area.Top);
            Assert.Equal(0, area.Left);
            Assert.Equal(8, area.Width);
            Assert.Equal(4, area.Height);
        }

        [Fact]
        public void ZoomAndAdjust_FollowTheSharedLimits()
        {
            MapArea.MaxWidth = MapArea.MaxHeight = 100;
            MapArea.MinWidth = MapArea.MinHeight = 20;
            try
            {
                var area = new MapArea();
                // With limits of 20 and 100, zoom 50 takes half of the 80-degree span off the
                // maximum width, giving 60 degrees around 0,0; CurrentZoom then reads 40, and 80
                // once MaxZoomTo brings the width down to the minimum of 20.
                AssertCorners(area.ZoomTo(new MapLocation(0, 0), 50), -30, 30, 30, -30);
                Assert.Equal(40, area.CurrentZoom);
                AssertCorners(area.MaxZoomTo(new MapLocation(0, 0)), -10, 10, 10, -10);
                Assert.Equal(80, area.CurrentZoom);
                // A negative zoom gives the maximum size of 100.
                AssertCorners(area.ZoomTo(new MapLocation(0, 0), -5), -50, 50, 50, -50);

                // Swapped corners are put in order, then a too small area grows around its centre.
                var small = new MapArea(4, 0, 0, 6);
                small.AdjustSize();
                AssertCorners(small, -8, 13, 12, -7);

                // A 300 by 200 area centred on longitude 150, latitude 100 shrinks about that
                // centre to the 100 by 100 maximum.
                var large = new MapArea(0, 200, 300, 0);
                large.AdjustSize();
                AssertCorners(large, 100, 150, 200, 50);
            }
            finally
            {
                MapArea.MaxWidth = MapArea.MaxHeight = MapArea.MinWidth = MapArea.MinHeight = 0;
            }
        }

        [Fact]
        public void IntersectsAndHasInside_UseStrictBounds()
        {
            var area = new MapArea(150, -33, 152, -35);

            Assert.True(area.Intersects(new MapArea(151, -34, 153, -36)));
            Assert.True(area.Intersects(new MapArea(149, -32, 153, -36)));
            // Touching only along longitude 152 does not count, but a strip crossing the middle
            // with no corner inside does.
            Assert.False(area.Intersects(new MapArea(152, -33, 154, -35)));
            Assert.True(area.Intersects(new MapArea(150.5, -32, 151.5, -36)));
            Assert.True(area.Intersects(area.Duplicate()));
            // HasInside takes latitude first, and a point on the top edge at -33 is outside.
            Assert.True(area.HasInside(-34, 151));
            Assert.False(area.HasInside(-33, 151));
            Assert.True(area.HasInside(new MapLocation(-34, 151)));
            Assert.False(area.HasInside(new MapLocation(-34, 153)));
        }

        [Fact]
        public void HasInside_PointF_ReadsXAsLongitudeAndYAsLatitude()
        {
            var area = new MapArea(150, -33, 152, -35);

            // X is compared with the longitudes and Y with the latitudes.
            Assert.True(area.HasInside(new PointF(151, -34)));
            Assert.False(area.HasInside(new PointF(153, -34)));
            Assert.False(area.HasInside(new PointF(151, -36)));
        }
    }
}
