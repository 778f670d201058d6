/*
 * A 3D point with a radius, used as input to trilateration.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace RaldaNo.TelreVio
{
    [DataContract]
    [DebuggerDisplay("MapSphere: X = {X}, Y = {Y}, Z = {Z}")]
    public class MapSphere : MapPoint3D
    {
        #region Fields

        [DataMember(Order = 1)]
        public Double Radius { get; set; }

        #endregion

        #region Constructors

        public MapSphere() { }

        public MapSphere(Double x, Double y, Double z, Double radius = 0)
        {
            X = x;
            Y = y;
            Z = z;
            Radius = radius;
        }

        /// <summary>
        /// A MapPoint3D argument binds here rather than to the 2D overload, so its Z is kept.
        /// </summary>
        public MapSphere(MapPoint3D point, Double radius = 0)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            Radius = radius;
        }

        /// <summary>
        /// A 2D point always gets Z = 0, which places every such sphere on one plane.
        /// </summary>
        public MapSphere(MapPoint2D point, Double radius = 0)
        {
            X = point.X;
            Y = point.Y;
            Z = 0;
            Radius = radius;
        }

        #endregion

        public override String ToString()
        {
            // Numbers follow the current culture, so the decimal separator can change from one
            // machine to another.
            return String.Format("x:{0} y:{1} z:{2} r:{3}", X, Y, Z, Radius);
        }
    }
}
