/*
 * A 2D point with a serializable radius that defaults to zero; the point constructor takes X and Y
 * from the given point.
 */
using System.Runtime.Serialization;
using System.Diagnostics;

namespace RaldaNo.TelreVio
{
    [DataContract]
    [DebuggerDisplay("MapCircle: X = {X}, Y = {Y}, Radius = {Radius}")]
    public class MapCircle : MapPoint2D
    {
        [DataMember(Order = 1)]
        public double Radius { get; set; }

        public MapCircle() { }

        public MapCircle(double x, double y, double radius = 0)
        {
            X = x;
            Y = y;
            Radius = radius;
        }

        public MapCircle(MapPoint2D point, double radius = 0)
        {
            X = point.X;
            Y = point.Y;
            Radius = radius;
        }
    }
}
