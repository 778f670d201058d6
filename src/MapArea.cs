/*
 * Models a latitude and longitude rectangle stored as two corner objects, where Left and Right are
 * longitudes and Top and Bottom are latitudes; the side setters write straight into those corners.
 * The static minimum and maximum sizes are shared by every instance and drive ZoomTo, CurrentZoom
 * and AdjustSize. The move, zoom and size methods change the area in place and return it for
 * chaining, while Duplicate makes a copy with new corners. Containment and overlap tests use
 * strict comparisons and expect Top above Bottom and Left below Right, which is the order
 * AdjustSize produces.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;

namespace RaldaNo.TelreVio
{
    [DataContract(Name = "MapArea")]
    public class MapArea
    {
        #region Static Members
        /// <summary>
        /// Static, so setting a limit changes it for all areas at once. AdjustSize skips any limit
        /// that is zero or below.
        /// </summary>
        public static double MinWidth { get; set; }
        public static double MinHeight { get; set; }
        public static double MaxWidth { get; set; }
        public static double MaxHeight { get; set; }
        #endregion Static Members

        #region Properties

        [DataMember(Order = 1)]
        public MapLocation LeftTop { get; set; }
        [DataMember(Order = 2)]
        public MapLocation RightBottom { get; set; }

        /// <summary>
        /// Abs makes the width independent of the corner order; Height below works the same way.
        /// </summary>
        public double Width => Math.Abs(RightBottom.Longitude - LeftTop.Longitude);

        public double Height => Math.Abs(RightBottom.Latitude - LeftTop.Latitude);

        public double Left { get { return LeftTop.Longitude; } set { LeftTop.Longitude = value; } }

        public double Right { get { return RightBottom.Longitude; } set { RightBottom.Longitude = value; } }

        public double Top { get { return LeftTop.Latitude; } set { LeftTop.Latitude = value; } }

        public double Bottom { get { return RightBottom.Latitude; } set { RightBottom.Latitude = value; } }

        /// <summary>
        /// Returns the midpoint as a new object each time. For example, top 10, bottom 0, left 20
        /// and right 40 give (5, 30).
        /// </summary>
        public IMapLocation Center { get { return new MapLocation(LeftTop.Latitude + (RightBottom.Latitude - LeftTop.Latitude) / 2, LeftTop.Longitude + (RightBottom.Longitude - LeftTop.Longitude) / 2); } }

        public double CurrentZoom
        {
            get
            {
                // Gives the percentage by which the area is smaller than the maximum size, using
                // the axis with the larger value, rounded to five places. For example, MaxWidth 40
                // and Width 10 give 75, and MaxHeight 20 and Height 10 give 50, so the result is
                // 75.
                return Math.Round(Math.Max(((100.0 - Width / MaxWidth * 100.0)), ((100.0 - Height / MaxHeight * 100.0))), 5);
            }
        }
        #endregion Properties

        #region Constructors

        public MapArea()
        { LeftTop = new MapLocation(); RightBottom = new MapLocation(); }

        /// <summary>
        /// The parameters run left, top, right, bottom, while MapLocation takes latitude first, so
        /// top and bottom are passed first.
        /// </summary>
        public MapArea(double left, double top, double right, double bottom)
        { LeftTop = new MapLocation(top, left); RightBottom = new MapLocation(bottom, right); }

        /// <summary>
        /// Keeps the given objects, so later changes to them also move this area.
        /// </summary>
        public MapArea(MapLocation leftTop, MapLocation rightBottom)
        { LeftTop = leftTop; RightBottom = rightBottom; }
        /// <summary>
        /// Builds new corners from the source values, so the two areas can change independently.
        /// </summary>
        public MapArea(MapArea rect)
        { LeftTop = new MapLocation(rect.Top, rect.Left); RightBottom = new MapLocation(rect.Bottom, rect.Right); }

        #endregion Constructors

        #region ConvertFrom methods

        /// <summary>
        /// Expects "left,top,right,bottom"; extra values are ignored, and null is returned for
        /// fewer than four or for unparsable numbers. Numbers take a dot as the decimal separator.
        /// </summary>
        public static MapArea ConvertFromString(string commaDelimString)
        {
            if (string.IsNullOrEmpty(commaDelimString))
                return null;
            // RemoveEmptyEntries lets "1,,2,3,4" still yield four values.
            string[] points = commaDelimString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (points.Length < 4) return null;

            try
            {
                var left = Convert.ToDouble(points[0], CultureInfo.InvariantCulture);
                var top = Convert.ToDouble(points[1], CultureInfo.InvariantCulture);
                var right = Convert.ToDouble(points[2], CultureInfo.InvariantCulture);
                var bottom = Convert.ToDouble(points[3], CultureInfo.InvariantCulture);
                return new MapArea(left, top, right, bottom);
            }
            catch { return null; }
        }

        #endregion ConvertFrom methods
        #region Methods

        public MapArea Move(IMapLocation offset)
        {
            // Adds the offset to both corners, so size is unchanged.
            LeftTop.Latitude += offset.Latitude;
            LeftTop.Longitude += offset.Longitude;
            RightBottom.Latitude += offset.Latitude;
            RightBottom.Longitude += offset.Longitude;
            return this;
        }
        public MapArea MoveTo(IMapLocation offset)
        {
            // Sets RightBottom first, because Height and Width read the current corners. Moving
            // LeftTop first would change them. For example, a 10 by 20 area moved to (50, 100)
            // gets RightBottom (40, 120) and then LeftTop (50, 100).
            RightBottom.Latitude = offset.Latitude - Height;
            RightBottom.Longitude = offset.Longitude + Width;
            LeftTop.Latitude = offset.Latitude;
            LeftTop.Longitude = offset.Longitude;
            return this;
        }
        public MapArea CenterTo(IMapLocation offset)
        {
            // Width and height are saved first, because after RightBottom moves the properties no
            // longer give the old size. For example, a 10 by 20 area centred on (5, 30) gets
            // RightBottom (0, 40) and LeftTop (10, 20).
            var w = Width;
            var h = Height;
            RightBottom.Latitude = offset.Latitude - (Height / 2);
            RightBottom.Longitude = offset.Longitude + (Width / 2);
            LeftTop.Latitude = RightBottom.Latitude + h;
            LeftTop.Longitude = RightBottom.Longitude - w;
            return this;
        }
        public MapArea MaxZoomTo(IMapLocation offset)
        {
            return ZoomTo(offset, 100);
        }
        public MapArea ZoomTo(IMapLocation offset, double zoomLevel)
        {
            // Clamps the zoom to 0–100 and blends between sizes: 0 gives the maximum size and 100
            // the minimum. For example, MaxWidth 40, MinWidth 10 and zoom 50 give width 25. The
            // result is centred on offset.
            double zoom = (zoomLevel < 0 ? 0 : (zoomLevel > 100 ? 100 : zoomLevel));
            double w = ((MinWidth - MaxWidth) * zoom) / 100 + MaxWidth;
            double h = ((MinHeight - MaxHeight) * zoom) / 100 + MaxHeight;
            RightBottom.Latitude = offset.Latitude - (h / 2);
            RightBottom.Longitude = offset.Longitude + (w / 2);
            LeftTop.Latitude = RightBottom.Latitude + h;
            LeftTop.Longitude = RightBottom.Longitude - w;
            return this;
        }

        public MapArea Size(IMapLocation newSize)
        {
            // RightBottom becomes LeftTop plus the given latitude and longitude, so a negative
            // latitude is needed to put the bottom below the top. For example, LeftTop (10, 20)
            // with size (-10, 20) gives (0, 40).
            RightBottom.Latitude = LeftTop.Latitude + newSize.Latitude;
            RightBottom.Longitude = LeftTop.Longitude + newSize.Longitude;
            return this;
        }
        /// <summary>
        /// Corrects Rect size, that is does not exceed Min and Max width and height
        /// </summary>
        public void AdjustSize()
        {
            double axis;
            // The swaps come first, so that LeftTop holds the smaller longitude and the larger
            // latitude before any size is measured.
            if (LeftTop.Longitude > RightBottom.Longitude)
            {
                axis = LeftTop.Longitude; LeftTop.Longitude = RightBottom.Longitude; RightBottom.Longitude = axis;
            }
            if (RightBottom.Latitude > LeftTop.Latitude)
            {
                axis = LeftTop.Latitude; LeftTop.Latitude = RightBottom.Latitude; RightBottom.Latitude = axis;
            }

            // The width grows evenly about its middle. For example, with MinWidth 10 and width 4,
            // axis is 6 and each side moves by 3. In the max branch axis is negative, so the same
            // formula shrinks the width.
            if (MinWidth > 0 && Width < MinWidth)
            {
                axis = MinWidth - Width;
                RightBottom.Longitude += axis / 2;
                LeftTop.Longitude -= axis / 2;
            }
            else if (MaxWidth > 0 && Width > MaxWidth)
            {
                axis = MaxWidth - Width;
                RightBottom.Longitude += axis / 2;
                LeftTop.Longitude -= axis / 2;
            }

            // Height is adjusted the same way, on the latitudes. The return after the minimum case
            // means the maximum check runs only when the minimum did not apply.
            if (MinHeight > 0 && Height < MinHeight)
            {
                axis = MinHeight - Height;
                RightBottom.Latitude -= axis / 2;
                LeftTop.Latitude += axis / 2;
                return;
            }
            if (MaxHeight > 0 && Height > MaxHeight)
            {
                axis = MaxHeight - Height;
                RightBottom.Latitude -= axis / 2;
                LeftTop.Latitude += axis / 2;
            }
        }
        /// <summary>
        /// Returns True if the given MapRect overlaps with this one
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public bool Intersects(MapArea rect)
        {
            // Checks each corner of either area for containment, then whether the spans overlap on
            // both axes, which catches crossing and equal areas; strict comparisons mean shared
            // edges do not count as overlap.
            if (HasInside(rect.LeftTop)) return true;
            if (HasInside(rect.Top, rect.Right)) return true;
            if (HasInside(rect.RightBottom)) return true;
            if (HasInside(rect.Bottom, rect.Left)) return true;

            if (rect.HasInside(LeftTop)) return true;
            if (rect.HasInside(Top, Right)) return true;
            if (rect.HasInside(RightBottom)) return true;
            if (rect.HasInside(Bottom, Left)) return true;

            return Left < rect.Right && rect.Left < Right && Bottom < rect.Top && rect.Bottom < Top;
        }
        /// <summary>
        /// Returns True if the given point located inside this rect
        /// </summary>
        /// <param name="latitude">Latitude</param>
        /// <param name="longitude">Longitude</param>
        /// <returns></returns>
        public bool HasInside(double latitude, double longitude)
        {
            // Strict comparisons put points on an edge outside.
            return latitude < Top && latitude > Bottom && longitude > Left && longitude < Right;
        }
        /// <summary>
        /// Returns True if the given point located inside this rect
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool HasInside(IMapLocation point)
        {
            return point.Latitude < Top && point.Latitude > Bottom && point.Longitude > Left && point.Longitude < Right;
        }

        /// <summary>
        /// Y is read as latitude and X as longitude.
        /// </summary>
        public bool HasInside(PointF point)
        {
            return point.Y < Top && point.Y > Bottom && point.X > Left && point.X < Right;
        }

        public bool IsEqual(MapArea loc)
        {
            // object.Equals on doubles compares exactly with no tolerance, and treats NaN as equal
            // to NaN.
            return object.Equals(Left, loc.Left) && object.Equals(Top, loc.Top) &&
                object.Equals(Right, loc.Right) && object.Equals(Bottom, loc.Bottom);
        }

        public MapArea Duplicate() { return new MapArea(this); }


        #endregion Methods

        /// <summary>
        /// The output is the two corners formatted by MapLocation.ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", LeftTop, RightBottom);
        }
    }

}
