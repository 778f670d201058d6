/*
 * Converts point lists between image coordinates and latitude/longitude through a set of reference
 * links, each of which pairs an image position (X, Y) with a geographic one (Lat, Lon). Both
 * conversions use only the first three links. For each point they take its distance to those three
 * references in one system, then trilaterate in the other system with those distances as sphere
 * radii. The results come back in the same order as the input. A point that cannot be solved gets
 * a default MapPoint2D, so every input point has an output entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    [DataContract]
    [DebuggerDisplay("MapGeoLink: Y = {Y}, X = {X} -> {Lat}, {Lon}")]
    public class MapGeoLink
    {
        [DataMember(Order = 1)]
        public Double X { get; set; }

        [DataMember(Order = 2)]
        public Double Y { get; set; }

        [DataMember(Order = 3)]
        public Double Lat { get; set; }

        [DataMember(Order = 4)]
        public Double Lon { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so data contract serialization leaves it out and a
        /// deserialized link reads false.
        /// </summary>
        public Boolean IsModifiedInDesigner { get; set; }

        public MapGeoLink()
        {
        }

        /// <summary>
        /// The parameter order is y before x, which matches MapPoint2D's (y, x) constructor and
        /// differs from the order of the properties above.
        /// </summary>
        public MapGeoLink(Double y, Double x, Double lat, Double lon)
        {
            Y = y;
            X = x;
            Lat = lat;
            Lon = lon;
        }

        /// <summary>
        /// Returns an empty list when there are fewer than three links or no points; links after
        /// the third are ignored.
        /// </summary>
        public static List<MapPoint2D> ImagePointsToLatLons(List<MapGeoLink> baseLinks, List<MapPoint2D> list)
        {
            List<MapPoint2D> result = new List<MapPoint2D>();

            if (baseLinks == null || baseLinks.Count < 3)
                return result;

            if (list == null || list.Count == 0)
                return result;

            // The three reference positions are built from Lat/Lon in metres, and the
            // trilateration below solves in this space.
            MapCartesian b1Cart = new MapCartesian(baseLinks[0].Lat, baseLinks[0].Lon, MapDistanceUnitsEnum.Meter);
            MapCartesian b2Cart = new MapCartesian(baseLinks[1].Lat, baseLinks[1].Lon, MapDistanceUnitsEnum.Meter);
            MapCartesian b3Cart = new MapCartesian(baseLinks[2].Lat, baseLinks[2].Lon, MapDistanceUnitsEnum.Meter);

            MapPoint2D b1Im = new MapPoint2D(baseLinks[0].Y, baseLinks[0].X);
            MapPoint2D b2Im = new MapPoint2D(baseLinks[1].Y, baseLinks[1].X);
            MapPoint2D b3Im = new MapPoint2D(baseLinks[2].Y, baseLinks[2].X);

            foreach (MapPoint2D point in list)
            {
                // Distances are measured in image units from the point to each reference image
                // position and then used as radii around the metric positions.
                Double dist1 = MapTools3D.Distance(point, b1Im);
                Double dist2 = MapTools3D.Distance(point, b2Im);
                Double dist3 = MapTools3D.Distance(point, b3Im);

                MapAccuracyPoint3D[] resultPoint = MapTools3D.Trilaterate(new MapSphere(b1Cart, dist1), new MapSphere(b2Cart, dist2), new MapSphere(b3Cart, dist3), true, true);

                // Only the first solution returned by Trilaterate is used; a null or empty array
                // leaves resultCart null.
                MapCartesian resultCart = resultPoint == null || resultPoint.Length == 0 ? null : new MapCartesian(resultPoint[0], MapDistanceUnitsEnum.Meter);

                // A solved point is stored as Y = latitude and X = longitude; an unsolved one
                // becomes a default point, which keeps the output aligned with the input.
                result.Add(resultCart == null ? new MapPoint2D() : new MapPoint2D(resultCart.Latitude, resultCart.Longitude));
            }

            return result;
        }

        /// <summary>
        /// Input points are read as Y = latitude and X = longitude, the same layout
        /// ImagePointsToLatLons produces. The result is empty on fewer than three links or no
        /// points.
        /// </summary>
        public static List<MapPoint2D> LatLonsToImagePoints(List<MapGeoLink> baseLinks, List<MapPoint2D> list)
        {
            List<MapPoint2D> result = new List<MapPoint2D>();

            if (baseLinks == null || baseLinks.Count < 3)
                return result;

            if (list == null || list.Count == 0)
                return result;

            MapPoint2D b1Im = new MapPoint2D(baseLinks[0].Y, baseLinks[0].X);
            MapPoint2D b2Im = new MapPoint2D(baseLinks[1].Y, baseLinks[1].X);
            MapPoint2D b3Im = new MapPoint2D(baseLinks[2].Y, baseLinks[2].X);

            MapPoint2D b1La = new MapPoint2D(baseLinks[0].Lat, baseLinks[0].Lon);
            MapPoint2D b2La = new MapPoint2D(baseLinks[1].Lat, baseLinks[1].Lon);
            MapPoint2D b3La = new MapPoint2D(baseLinks[2].Lat, baseLinks[2].Lon);

            foreach (MapPoint2D point in list)
            {
                // Direct distances in metres from each reference lat/lon to the point become the
                // sphere radii around the image positions.
                Double dist1 = MapTools.GetDirectDistance(b1La.Y, b1La.X, point.Y, point.X, MapDistanceUnitsEnum.Meter);
                Double dist2 = MapTools.GetDirectDistance(b2La.Y, b2La.X, point.Y, point.X, MapDistanceUnitsEnum.Meter);
                Double dist3 = MapTools.GetDirectDistance(b3La.Y, b3La.X, point.Y, point.X, MapDistanceUnitsEnum.Meter);

                // The spheres come from the MapPoint2D constructor, so each centre has Z = 0.
                MapAccuracyPoint3D[] resultPoint = MapTools3D.Trilaterate(new MapSphere(b1Im, dist1), new MapSphere(b2Im, dist2), new MapSphere(b3Im, dist3), true, false);

                // An unsolved point again adds a default MapPoint2D so that indexes stay aligned;
                // otherwise the first solution is added as it is.
                if (resultPoint == null || resultPoint.Length == 0)
                    result.Add(new MapPoint2D());
                else
                    result.Add(resultPoint[0]);
            }

            return result;
        }
    }
}
