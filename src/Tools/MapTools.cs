using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace RaldaNo.TelreVio.Tools
{
    public static class MapTools
    {
        #region Fields

        private const double m_EarthRadiusMeters = 6371000d;

        /// <summary>
        /// A signed decimal number with an optional fraction and exponent.
        /// </summary>
        public static readonly Regex RegExDouble = new Regex(@"[-+]?(\d+(\.\d*)?|\.\d+)([eE][-+]?\d+)?");

        #endregion Fields

        #region Methods

        public static bool LocationIsEmpty(IMapLocation location)
        {
            return location == null || location.IsLocationEmpty;
        }

        /// <summary>
        /// The Earth's radius in the given unit.
        /// </summary>
        public static double GetUnitValue(MapDistanceUnitsEnum unit)
        {
            return unit == MapDistanceUnitsEnum.Meter ? m_EarthRadiusMeters : 1d;
        }

        public static double GetDirectDistance(IMapLocation from, IMapLocation to, MapDistanceUnitsEnum unit)
        {
            return GetDirectDistance(from.Latitude, from.Longitude, to.Latitude, to.Longitude, unit);
        }

        /// <summary>
        /// Great-circle distance by the haversine formula.
        /// </summary>
        public static double GetDirectDistance(double latitude1, double longitude1, double latitude2, double longitude2, MapDistanceUnitsEnum unit)
        {
            var lat1 = latitude1 * Math.PI / 180d;
            var lat2 = latitude2 * Math.PI / 180d;
            var sinLat = Math.Sin((lat2 - lat1) / 2);
            var sinLon = Math.Sin((longitude2 - longitude1) * Math.PI / 360d);
            var h = sinLat * sinLat + Math.Cos(lat1) * Math.Cos(lat2) * sinLon * sinLon;
            return 2 * Math.Asin(Math.Min(1d, Math.Sqrt(h))) * GetUnitValue(unit);
        }

        /// <summary>
        /// The bounding area of the geofence's vertices; an empty area when it has none.
        /// </summary>
        public static MapArea GetArea(IMapGeofence geofence)
        {
            var items = geofence.Items;
            if (items == null || items.Count == 0) return new MapArea();
            return new MapArea(items.Min(i => i.Longitude), items.Max(i => i.Latitude), items.Max(i => i.Longitude), items.Min(i => i.Latitude));
        }

        /// <summary>
        /// Latitude and longitude in millionths of a degree, packed into the high and low 32 bits.
        /// </summary>
        public static long EncodeLocation(IMapLocation location)
        {
            var latitude = (int)Math.Round(location.Latitude * 1e6);
            var longitude = (int)Math.Round(location.Longitude * 1e6);
            return ((long)latitude << 32) | (uint)longitude;
        }

        #endregion Methods
    }
}
