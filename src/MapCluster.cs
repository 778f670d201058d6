/*
 * A mutable struct that keeps a weighted running mean of points as a center and a total weight.
 * The IMapLocation setters discard writes, so the center moves only through the constructors,
 * AddPoint and RemovePoint. Because this is a struct, a copy has its own state, and calling
 * AddPoint on a copy leaves the original unchanged. A list constructor averages its points into
 * the center, and the add and remove methods then update that mean step by step.
 */
using System.Collections.Generic;
using RaldaNo.TelreVio.ClipperLib;

namespace RaldaNo.TelreVio
{
    public struct MapCluster : IMapLocation
    {
        private DoublePoint Center { get; set; }

        public double Longitude { get { return Center.X; } set { } }

        public double Latitude { get { return Center.Y; } set { } }

        public double Weight { get; private set; }

        /// <summary>
        /// Uses the same rule as MapAddress: NaN in either coordinate, or both exactly zero.
        /// </summary>
        public bool IsLocationEmpty { get { return double.IsNaN(Latitude) || double.IsNaN(Longitude) || Latitude.Equals(0d) && Longitude.Equals(0d); } }

        /// <summary>
        /// default(MapCluster) has a zero center and zero weight, so it counts as empty.
        /// </summary>
        public bool IsEmpty => (Center.X + Center.Y + Weight).Equals(0d);

        public MapCluster(double latitude, double longitude, double weight = 1) : this(new DoublePoint(latitude, longitude), weight) { }

        public MapCluster(DoublePoint center, double weight = 1) { Center = center; Weight = weight; }

        public MapCluster(IMapLocation center, double weight = 1) { Center = new DoublePoint(center.Latitude, center.Longitude); Weight = weight; }

        /// <summary>
        /// Needs at least one point, because index 0 is read unconditionally. Each step moves the
        /// mean by the gap divided by the new count. For example, 0, 2, 4 give 1 after the second
        /// point and 2 after the third, and the weight ends equal to the count.
        /// </summary>
        public MapCluster(IList<DoublePoint> points)
        {
            var pc = points[0];
            var w = 1d;
            for (int i = 1; i < points.Count; i++)
            {
                pc = pc - ((pc - points[i]) * (1d / (++w)));
            }

            Center = pc;
            Weight = w;
        }

        /// <summary>
        /// Uses the same averaging, with Remove giving the difference term for each location.
        /// </summary>
        public MapCluster(IList<IMapLocation> points)
        {
            var pc = new DoublePoint(points[0]);
            var w = 1d;
            for (int i = 1; i < points.Count; i++)
            {
                pc = pc - pc.Remove(points[i]) * (1d / (++w));
            }

            Center = pc;
            Weight = w;
        }

        public void AddPoint(DoublePoint point, double weight = 1)
        {
            // Weight grows first, so the step uses the new total. For example, center 1 with
            // weight 2, plus point 4 with weight 1, gives weight 3 and center 1 - (1 - 4) / 3 = 2.
            Weight += weight;
            Center = Center - ((Center - point) * (weight / Weight));
        }

        public void AddPoint(IMapLocation point, double weight = 1)
        {
            Weight += weight;
            Center = Center - (Center.Remove(point) * (weight / Weight));
        }

        public void AddPoint(double latitude, double longitude, double weight = 1)
        {
            Weight += weight;
            Center = Center - (Center.Remove(latitude, longitude) * (weight / Weight));
        }

        public void RemovePoint(DoublePoint point, double weight = 1)
        {
            // Undoes AddPoint: the weight drops first, then the center moves away from the point.
            // For example, center 2 with weight 3, minus point 4, gives weight 2 and center 2 + (2
            // - 4) / 2 = 1.
            Weight -= weight;
            Center = Center + ((Center - point) * (weight / Weight));
        }

        public void RemovePoint(IMapLocation point, double weight = 1)
        {
            Weight -= weight;
            Center = Center + (Center.Remove(point) * (weight / Weight));
        }

        public void RemovePoint(double latitude, double longitude, double weight = 1)
        {
            Weight -= weight;
            Center = Center + (Center.Remove(latitude, longitude) * (weight / Weight));
        }

        public override string ToString()
        {
            return IsEmpty ? "Empty" : $"{Center} - {Weight}";
        }
    }
}
