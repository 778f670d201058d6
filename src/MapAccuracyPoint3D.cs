/*
 * Extends the 3D map point with a serializable accuracy value, as data member order 1. It can be
 * built empty, from an existing point, or from raw coordinates, and both filled constructors
 * default the accuracy to zero.
 */
using System.Runtime.Serialization;
namespace RaldaNo.TelreVio
{
    [DataContract]
    [System.Diagnostics.DebuggerDisplay("MapAccuracyPoint: X = {X}, Y = {Y}, Z = {Z}, Accuracy = {Accuracy}")]
    public class MapAccuracyPoint3D : MapPoint3D
    {
        #region Properties

        [DataMember(Order = 1)]
        public double Accuracy { get; set; }

        #endregion Properties

        #region Constructors

        public MapAccuracyPoint3D() { }

        /// <summary>
        /// The coordinates are read from the given point one by one, and the point itself is not
        /// kept.
        /// </summary>
        public MapAccuracyPoint3D(MapPoint3D point, double accuracy = 0d)
        {
            X = point.X;
            Y = point.Y;
            Z = point.Z;
            Accuracy = accuracy;
        }

        /// <summary>
        /// With only x and y given, z and accuracy both default to zero, so the point lies on the
        /// flat plane.
        /// </summary>
        public MapAccuracyPoint3D(double x, double y, double z = 0, double accuracy = 0)
        {
            X = x;
            Y = y;
            Z = z;
            Accuracy = accuracy;
        }

        #endregion Constructors

        #region Override Methods

        public override string ToString()
        {
            return string.Format("x:{0} y:{1} z:{2} accuracy:{3}", X, Y, Z, Accuracy);
        }

        #endregion Override Methods
    }
}
