using System;

namespace RaldaNo.TelreVio.Tools
{
    public static class MapTools3D
    {
        #region Methods

        /// <summary>
        /// Euclidean distance of X and Y.
        /// </summary>
        public static double Distance(MapPoint2D p1, MapPoint2D p2)
        {
            var dx = p2.X - p1.X;
            var dy = p2.Y - p1.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Points that lie Radius away from each centre, solved in a frame whose X axis runs from
        /// s1 to s2 and whose XY plane holds all three centres. Centres on one line give an empty
        /// array. Spheres that do not meet give, with approximate, the point in the centres' plane
        /// with Accuracy the missing height, and otherwise an empty array. With middle only the
        /// point halfway between the two intersections is returned, otherwise both, the one on the
        /// positive side of the plane first.
        /// </summary>
        public static MapAccuracyPoint3D[] Trilaterate(MapSphere s1, MapSphere s2, MapSphere s3, bool approximate, bool middle)
        {
            var p21 = Subtract(s2, s1);
            var p31 = Subtract(s3, s1);
            var d = Length(p21);
            if (d == 0) return new MapAccuracyPoint3D[0];

            var ex = Scale(p21, 1 / d);
            var i = Dot(ex, p31);
            var eyLong = Add(p31, Scale(ex, -i));
            var eyLength = Length(eyLong);
            if (eyLength <= d * 1e-12) return new MapAccuracyPoint3D[0];

            var ey = Scale(eyLong, 1 / eyLength);
            var j = Dot(ey, p31);
            var r1 = s1.Radius * s1.Radius;
            var x = (r1 - s2.Radius * s2.Radius + d * d) / (2 * d);
            var y = (r1 - s3.Radius * s3.Radius + i * i + j * j) / (2 * j) - i / j * x;
            var z2 = r1 - x * x - y * y;
            var centre = Add((s1.X, s1.Y, s1.Z), Add(Scale(ex, x), Scale(ey, y)));

            if (z2 < 0)
                return approximate ? new[] { ToPoint(centre, Math.Sqrt(-z2)) } : new MapAccuracyPoint3D[0];

            if (middle)
                return new[] { ToPoint(centre, 0) };

            var ez = Scale(Cross(ex, ey), Math.Sqrt(z2));
            return new[] { ToPoint(Add(centre, ez), 0), ToPoint(Add(centre, Scale(ez, -1)), 0) };
        }

        #endregion Methods

        #region Vector helpers

        private static (double X, double Y, double Z) Subtract(MapPoint3D a, MapPoint3D b) => (a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        private static (double X, double Y, double Z) Add((double X, double Y, double Z) a, (double X, double Y, double Z) b) => (a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        private static (double X, double Y, double Z) Scale((double X, double Y, double Z) a, double factor) => (a.X * factor, a.Y * factor, a.Z * factor);

        private static double Dot((double X, double Y, double Z) a, (double X, double Y, double Z) b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        private static double Length((double X, double Y, double Z) a) => Math.Sqrt(Dot(a, a));

        private static (double X, double Y, double Z) Cross((double X, double Y, double Z) a, (double X, double Y, double Z) b) => (a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        private static MapAccuracyPoint3D ToPoint((double X, double Y, double Z) a, double accuracy) => new MapAccuracyPoint3D(a.X, a.Y, a.Z, accuracy);

        #endregion Vector helpers
    }
}
