/*
 * Checks value equality, hashing and text of the point types, and the defaults of MapWayPoint and
 * NavTask.
 */
using System;
using RaldaNo.MapCore.Classes;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapPointTests
    {
        [Fact]
        public void Points_CompareByXAndY()
        {
            MapPoint2D none = null;

            Assert.True(new MapPoint2D(1, 2) == new MapPoint2D(1, 2));
            Assert.True(new MapPoint2D(1, 2) != new MapPoint2D(2, 1));
            Assert.True(none == null);
            Assert.False(new MapPoint2D() == none);
            // MapPoint2D takes y first and MapPoint3D takes x first, so both are x 1, y 2; Z is
            // left out when comparing with a 2D point.
            Assert.True(new MapPoint2D(2, 1).Equals(new MapPoint3D(1, 2, 9)));
            // The sphere shares the hash of the 2D point with the same x and y.
            Assert.Equal(new MapPoint2D(2, 1).GetHashCode(), new MapSphere(1, 2, 3, 4).GetHashCode());
            Assert.Equal("x:1 y:2 z:3 accuracy:0.5", new MapAccuracyPoint3D(new MapPoint3D(1, 2, 3), 0.5).ToString());
            Assert.Equal("x:1 y:2 z:0 r:4", new MapSphere(new MapCircle(new MapPoint2D(2, 1), 4), 4).ToString());
        }

        [Fact]
        public void Records_WayPointFlagsAChangedStartTime()
        {
            var wayPoint = new MapWayPoint(-33.87, 151.21);
            Assert.True(wayPoint.IsAllocateable);
            Assert.False(wayPoint.IsLocationEmpty);

            wayPoint.StartTime = null;
            Assert.False(wayPoint.IsStartTimeChanged);
            // Setting a start time flags it as changed, while setting null over null does not;
            // UpdateStartTime then returns false here.
            wayPoint.StartTime = new DateTime(2026, 1, 1);
            Assert.True(wayPoint.IsStartTimeChanged);
            Assert.False(wayPoint.UpdateStartTime());
            Assert.True(new MapWayPoint().IsLocationEmpty);

            var task = new NavTask();
            Assert.True(task.GPSPositionFrom.IsLocationEmpty);
            // The default From and To are separate objects, and the constructor keeps the given
            // waypoint itself.
            Assert.NotSame(task.GPSPositionFrom, task.GPSPositionTo);
            Assert.Same(wayPoint, new NavTask(wayPoint, null).GPSPositionFrom);
        }
    }
}
