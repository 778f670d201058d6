namespace RaldaNo.TelreVio.ClipperLib
{
    /// <summary>
    /// Plane point with X the longitude and Y the latitude; equal positions are equal keys.
    /// </summary>
    public struct DoublePoint
    {
        #region Fields

        public double X;
        public double Y;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Latitude comes first, as in MapPoint2D(y, x).
        /// </summary>
        public DoublePoint(double latitude, double longitude)
        {
            X = longitude;
            Y = latitude;
        }

        public DoublePoint(IMapLocation location) : this(location.Latitude, location.Longitude) { }

        #endregion Constructors

        #region Operators

        public static DoublePoint operator +(DoublePoint a, DoublePoint b) => new DoublePoint(a.Y + b.Y, a.X + b.X);

        public static DoublePoint operator -(DoublePoint a, DoublePoint b) => new DoublePoint(a.Y - b.Y, a.X - b.X);

        public static DoublePoint operator *(DoublePoint a, double factor) => new DoublePoint(a.Y * factor, a.X * factor);

        #endregion Operators

        #region Methods

        /// <summary>
        /// This point minus the given one.
        /// </summary>
        public DoublePoint Remove(IMapLocation location) => this - new DoublePoint(location);

        public DoublePoint Remove(double latitude, double longitude) => this - new DoublePoint(latitude, longitude);

        public override string ToString()
        {
            return $"{Y}, {X}";
        }

        #endregion Methods
    }
}
