/*
 * Checks MapGeofenceData, a polygon read from WKT text or a location list, for vertex count, point
 * and area containment, bounding area, WKT output and error handling. Points are passed latitude
 * first, while WKT pairs are longitude then latitude.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapGeofenceDataTests
    {
        // A U shape: the notch between longitudes 1 and 2 reaches down to latitude 1.
        private const string m_Notched = "POLYGON ((0 0, 3 0, 3 3, 2 3, 2 1, 1 1, 1 3, 0 3))";

        [Fact]
        public void Geofence_FromWktAnswersPointAndAreaQuestions()
        {
            var fence = new MapGeofenceData();
            fence.Init(m_Notched);
            // A second Init replaces the vertices, so the count stays 8 rather than 16.
            fence.Init(m_Notched);

            Assert.Equal(8, fence.VertexCount);
            Assert.True(fence.PointInGeofence(0.5, 0.5));
            Assert.True(fence.PointInGeofence(new MapLocation(2.5, 2.5)));
            // Latitude 2, longitude 1.5 lies in the notch, outside the polygon.
            Assert.False(fence.PointInGeofence(2, 1.5));
            Assert.False(fence.PointInGeofence(0.5, 4));

            var area = fence.GetArea();
            Assert.True(area.IsEqual(new MapArea(0, 3, 3, 0)));
            // This square overlaps only the top-right corner of the fence and still counts; a
            // disjoint area or null gives false.
            Assert.True(fence.AreaInGeofence(new MapArea(2, 4, 4, 2)));
            Assert.False(fence.AreaInGeofence(new MapArea(5, 5, 6, 4)));
            Assert.False(fence.AreaInGeofence(null));
        }

        [Fact]
        public void Wkt_RoundTripsWithAndWithoutLabel()
        {
            TestCulture.CommaDecimals(WktRoundTrip);
        }

        private static void WktRoundTrip()
        {
            var fence = new MapGeofenceData();
            fence.Init("(151.2 -33.8, 151.3 -33.8, 151.25 -33.9)");

            Assert.Equal(-33.9, fence.Items[2].Latitude);
            // GetWKT repeats the first point to close the ring, writes dot decimals and puts no
            // space after commas.
            Assert.Equal("(151.2 -33.8,151.3 -33.8,151.25 -33.9,151.2 -33.8)", fence.GetWKT());

            var labelled = new MapGeofenceData();
            labelled.Init(fence.GetWKT(true));
            // The re-read text already ends with its start point, which becomes a vertex, and
            // GetWKT adds another closing copy after it.
            Assert.Equal("POLYGON (151.2 -33.8,151.3 -33.8,151.25 -33.9,151.2 -33.8,151.2 -33.8)", labelled.GetWKT(true));
            Assert.Equal(string.Empty, new MapGeofenceData().GetWKT());
        }

        [Fact]
        public void Init_BadWktThrowsUnlessErrorsAreSuppressed()
        {
            var fence = new MapGeofenceData();

            Assert.Throws<InvalidCastException>(() => fence.Init("POLYGON ((1 2, 3))"));

            fence.Init(new List<IMapLocation>());
            // With errors suppressed, the incomplete pair "3" is dropped and only longitude 1,
            // latitude 2 is kept.
            fence.Init("POLYGON ((1 2, 3))", true);
            Assert.Single(fence.Items);
            Assert.Equal(1, fence.Items[0].Longitude);
        }
    }
}
