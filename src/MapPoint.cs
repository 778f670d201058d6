/*
 * Simple 2D and 3D points with value equality on X and Y, serialized through data contracts.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace RaldaNo.TelreVio
{
    [DataContract]
    [DebuggerDisplay("MapPoint: X = {X}, Y = {Y}")]
    public class MapPoint2D
    {
        #region Fields

        [DataMember(Order = 1)]
        public Double X { get; set; }

        [DataMember(Order = 2)]
        public Double Y { get; set; }

        #endregion

        public MapPoint2D()
        {
        }

        /// <summary>
        /// Takes y before x, while MapPoint3D's constructor takes x before y; callers must match
        /// the order to the type they build.
        /// </summary>
        public MapPoint2D(Double y, Double x)
        {
            Y = y;
            X = x;
        }

        public static Boolean operator ==(MapPoint2D p1, MapPoint2D p2)
        {
            // Equals(object, object) handles the null checks without calling this operator again,
            // so two nulls are equal and one null is not.
            return (Equals(p1, null) && Equals(p2, null)) ||
                (!Equals(p1, null) &&
                !Equals(p2, null) &&
                Equals(p1.X, p2.X) &&
                Equals(p1.Y, p2.Y));
        }

        public static Boolean operator !=(MapPoint2D p1, MapPoint2D p2)
        {
            return !(p1 == p2);
        }

        public override Int32 GetHashCode()
        {
            // XOR combines the two hashes, so (1,2) and (2,1) share a hash code; equal points
            // still always hash alike.
            return X.GetHashCode() ^ Y.GetHashCode();
        }

        public override Boolean Equals(object obj)
        {
            // Any MapPoint2D subtype is accepted, and only X and Y are compared, so two MapPoint3D
            // instances that differ only in Z are equal.
            if (!(obj is MapPoint2D))
                return false;

            MapPoint2D p = (MapPoint2D)obj;

            return Equals(X, p.X) && Equals(Y, p.Y);
        }
    }

    [DataContract]
    [DebuggerDisplay("MapPoint: X = {X}, Y = {Y}, Z = {Z}")]
    public class MapPoint3D : MapPoint2D
    {
        #region Fields

        [DataMember(Order = 1)]
        public Double Z { get; set; }

        #endregion

        #region Constructors

        public MapPoint3D()
        {
        }

        public MapPoint3D(Double x, Double y, Double z = 0)
        {
            X = x;
            Y = y;
            Z = z;
        }

        #endregion
    }
}
