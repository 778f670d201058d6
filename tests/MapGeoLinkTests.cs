/*
 * Checks MapGeoLink, which converts between image points and latitude/longitude through a list of
 * links, each pairing an image point with a map location. One test builds three links on a local
 * grid where a pixel equals a metre and checks a round trip. The other gives links that lie on one
 * line, too few links, and empty input.
 */
using System.Collections.Generic;
using RaldaNo.TelreVio.Tools;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapGeoLinkTests
    {
        [Fact]
        public void ImageAndMapPoints_RoundTripWithinAMetre()
        {
            // Pixel offsets equal east/north offsets in metres from (-33.87, 151.21).
            const double lat0 = -33.87, lon0 = 151.21, metresPerDegree = 111194.93;
            // A degree of longitude shrinks by the cosine of the latitude, so east offsets are
            // divided by this as well.
            var cosLat = System.Math.Cos(lat0 * System.Math.PI / 180);
            MapGeoLink Link(double east, double north) => new MapGeoLink(north, east, lat0 + north / metresPerDegree, lon0 + east / (metresPerDegree * cosLat));
            var links = new List<MapGeoLink> { Link(0, 0), Link(400, 0), Link(0, 300) };
            var point = new MapPoint2D(lat0 + 100 / metresPerDegree, lon0 + 150 / (metresPerDegree * cosLat));

            var image = MapGeoLink.LatLonsToImagePoints(links, new List<MapPoint2D> { point });
            var back = MapGeoLink.ImagePointsToLatLons(links, image);

            // The point is 150 metres east and 100 metres north of the first link, so its image
            // point should land within a pixel of (150, 100).
            Assert.InRange(image[0].X, 149, 151);
            Assert.InRange(image[0].Y, 99, 101);
            Assert.True(MapTools.GetDirectDistance(point.Y, point.X, back[0].Y, back[0].X, MapDistanceUnitsEnum.Meter) < 1);
        }

        [Fact]
        public void LinksOnOneLine_GiveTheDefaultPointInPlace()
        {
            // All three links share one latitude and an image Y of 0, so they lie on one line.
            var links = new List<MapGeoLink> { new MapGeoLink(0, 0, -33.87, 151.21), new MapGeoLink(0, 100, -33.87, 151.22), new MapGeoLink(0, 200, -33.87, 151.23) };
            var points = new List<MapPoint2D> { new MapPoint2D(-33.86, 151.215), new MapPoint2D(-33.88, 151.225) };

            var image = MapGeoLink.LatLonsToImagePoints(links, points);

            // Each input gets a default MapPoint2D, and with only two links the reverse conversion
            // returns nothing.
            Assert.Equal(new[] { new MapPoint2D(), new MapPoint2D() }, image);
            Assert.Empty(MapGeoLink.ImagePointsToLatLons(links.GetRange(0, 2), points));
            Assert.Empty(MapGeoLink.LatLonsToImagePoints(links, new List<MapPoint2D>()));
        }
    }
}
