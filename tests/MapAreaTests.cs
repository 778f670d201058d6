using System.Drawing;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapAreaTests
    {
        [Fact]
        public void HasInside_PointF_ReadsXAsLongitudeAndYAsLatitude()
        {
            var area = new MapArea(150, -33, 152, -35);

            Assert.True(area.HasInside(new PointF(151, -34)));
            Assert.False(area.HasInside(new PointF(153, -34)));
            Assert.False(area.HasInside(new PointF(151, -36)));
        }

        [Fact]
        public void Size_SetsTheRightBottomCornerFromTheLeftTop()
        {
            var area = new MapArea(0, 10, 20, 2);

            area.Size(new MapLocation(-4, 8));

            Assert.Equal(10, area.Top);
            Assert.Equal(0, area.Left);
            Assert.Equal(8, area.Width);
            Assert.Equal(4, area.Height);
        }
    }
}
