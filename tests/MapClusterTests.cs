/*
 * Checks that MapCluster keeps its position at the weighted mean of its points and its Weight at
 * their total, through the list constructors and each add and remove overload.
 */
using System.Collections.Generic;
using RaldaNo.TelreVio.ClipperLib;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapClusterTests
    {
        private static void AssertAt(MapCluster cluster, double latitude, double longitude, double weight)
        {
            Assert.Equal(latitude, cluster.Latitude, 9);
            Assert.Equal(longitude, cluster.Longitude, 9);
            Assert.Equal(weight, cluster.Weight);
        }

        [Fact]
        public void Centroid_MovesTowardsAnAddedPointAndBackWhenItIsRemoved()
        {
            var cluster = new MapCluster(new List<IMapLocation> { new MapLocation(10, 20), new MapLocation(12, 24) });
            AssertAt(cluster, 11, 22, 2);
            // ToString prints latitude and longitude, then the weight after a dash; a cluster with
            // no points prints Empty.
            Assert.Equal("11, 22 - 2", cluster.ToString());

            cluster.AddPoint(14, 28);
            AssertAt(cluster, 12, 24, 3);

            cluster.RemovePoint(14, 28);
            AssertAt(cluster, 11, 22, 2);
            Assert.Equal("Empty", new MapCluster().ToString());
        }

        [Fact]
        public void Centroid_DoublePointAndLocationForms()
        {
            // DoublePoint X is read as latitude here, so (10, 20) and (12, 24) give latitude 11,
            // longitude 22.
            var cluster = new MapCluster(new List<DoublePoint> { new DoublePoint(10, 20), new DoublePoint(12, 24) });
            AssertAt(cluster, 11, 22, 2);

            cluster.AddPoint(new DoublePoint(14, 28));
            AssertAt(cluster, 12, 24, 3);
            cluster.RemovePoint(new DoublePoint(14, 28));
            AssertAt(cluster, 11, 22, 2);

            // A weight of 2 counts the point twice: (2·11 + 2·14) / 4 = 12.5 and (2·22 + 2·28) / 4
            // = 25, for a weight of 4.
            cluster.AddPoint(new MapLocation(14, 28), 2);
            AssertAt(cluster, 12.5, 25, 4);
            cluster.RemovePoint(new MapLocation(14, 28), 2);
            AssertAt(cluster, 11, 22, 2);
        }
    }
}
