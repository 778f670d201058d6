/*
 * Converts between latitude and longitude in degrees and X, Y, Z on a sphere whose radius R
 * depends on the distance unit. Latitude and longitude are worked out from X, Y and Z on each
 * read, and their setters discard writes, so the point changes only through the coordinates.
 */
using System;
using System.Diagnostics;

namespace RaldaNo.TelreVio
{
    [DebuggerDisplay("MapCartesian: {Latitude}, {Longitude}, Unit = {Unit}, XYZ: [{X}, {Y}, {Z}]")]
    public class MapCartesian : MapPoint3D, IMapLocation
    {
        public MapDistanceUnitsEnum Unit { get; private set; }

        public double R => Tools.MapTools.GetUnitValue(Unit);

        public double Latitude
        {
            get
            {
                // This local R is the vector length, not the unit radius, so the latitude is the
                // same for any unit.
                var R = Math.Sqrt(X * X + Y * Y + Z * Z);
                return Math.Asin(Z / R) * (180.0 / Math.PI);
            }
            set
            {
            }
        }

        public double Longitude
        {
            get { return Math.Atan2(Y, X) * (180.0 / Math.PI); }
            set
            {
            }
        }

        /// <summary>
        /// Always false, whatever the coordinates.
        /// </summary>
        public bool IsLocationEmpty => false;

        public MapCartesian(double lat, double lon, MapDistanceUnitsEnum unit = MapDistanceUnitsEnum.EarthRadius)
        {
            Unit = unit;
            var a = lat * (Math.PI / 180.0);
            var b = lon * (Math.PI / 180.0);
            // For example, latitude 0 and longitude 90 give X about 0, Y equal to R and Z equal to
            // 0.
            X = Math.Cos(b) * Math.Cos(a) * R;
            Y = Math.Sin(b) * Math.Cos(a) * R;
            Z = Math.Sin(a) * R;
        }

        public MapCartesian(double x, double y, double z, MapDistanceUnitsEnum unit = MapDistanceUnitsEnum.EarthRadius)
        {
            Unit = unit;
            X = x; Y = y; Z = z;
        }

        public MapCartesian(MapPoint3D point, MapDistanceUnitsEnum unit = MapDistanceUnitsEnum.EarthRadius)
        {
            Unit = unit;
            X = point.X; Y = point.Y; Z = point.Z;
        }

        public override string ToString()
        {
            return $"X:{X} Y:{Y} Z:{Z} in {Unit}";
        }
    }
}
