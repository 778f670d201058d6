/*
 * Holds a polygon of map locations together with its display colours and its selection and
 * visibility flags. It can test whether a point or an area falls inside the polygon. It can load
 * its vertices from a list or from WKT-style text of "lon lat" pairs and write them back out in
 * that form. Each Init call first clears the current vertices and then fills them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using RaldaNo.TelreVio.Tools;
using System.Text;
using System.Text.RegularExpressions;

namespace RaldaNo.TelreVio
{
    public class MapGeofenceData : IMapGeofence, IMapSelectable, IIsSelected, IEnumerable
    {
        #region Constants

        /// <summary>
        /// Used whenever no colour has been set: red at alpha 100 for the border and green at alpha
        /// 150 for the fill.
        /// </summary>
        protected static readonly Color m_DefaultBorderColor = Color.FromArgb(100, Color.Red);
        protected static readonly Color m_DefaultFillColor = Color.FromArgb(150, Color.Green);

        #endregion

        #region Default

        public virtual string Caption { get; set; }

        #endregion

        #region Items

        private List<IMapLocation> m_Items = new List<IMapLocation>();
        public virtual List<IMapLocation> Items
        {
            get { return m_Items; }
            // A null value is replaced by an empty list, so through this setter Items is never
            // null.
            set { m_Items = value ?? new List<IMapLocation>(); }
        }

        public virtual Int32 VertexCount
        {
            get { return Items?.Count ?? 0; }
        }

        #endregion

        #region Colors

        private Color? m_BorderColor;
        public virtual Color BorderColor
        {
            // The nullable backing field tells "never set" apart from any real colour, so the
            // default applies only until the first assignment.
            get { return m_BorderColor ?? m_DefaultBorderColor; }
            set { m_BorderColor = value; }
        }

        private Color? m_FillColor;
        public virtual Color FillColor
        {
            get { return m_FillColor ?? m_DefaultFillColor; }
            set { m_FillColor = value; }
        }

        #endregion

        #region Selectable
        public virtual Boolean IsSelected { get; set; }

        public virtual Boolean IsSelectable { get; set; }

        #endregion

        #region Visible

        public Boolean IsVisible { get; set; }

        #endregion

        #region Iterator

        public virtual IEnumerator GetEnumerator()
        {
            return (Items ?? new List<IMapLocation>()).GetEnumerator();
        }

        #endregion

        #region Methods

        public virtual MapArea GetArea()
        {
            return MapTools.GetArea(this);
        }

        /// <summary>
        /// The point is dereferenced outside the try in the overload, so a null point throws
        /// instead of returning false.
        /// </summary>
        public Boolean PointInGeofence(IMapLocation point)
        {
            return PointInGeofence(point.Latitude, point.Longitude);
        }

        /// <summary>
        /// Uses even-odd ray casting. Each polygon edge that the horizontal line through the point
        /// crosses west of the point toggles c. Example: square A(0,0), B(10,0), C(10,10), D(0,10)
        /// as (lat, lon) and the point (5,5). Only edge A-B crosses west of the point, at lon 0, so
        /// c ends up true.
        /// </summary>
        public virtual Boolean PointInGeofence(Double latitude, Double longitude)
        {
            try {
                Boolean c = false;
                Double testx = longitude;
                Double testy = latitude;

                // j runs one step ahead of i and wraps to 0, so the last edge joins the final
                // vertex back to the first.
                Int32 i = 0;
                Int32 j = 0;
                while (i < VertexCount)
                {
                    if ((++j) == VertexCount)
                        j = 0;

                    // One end must lie strictly below testy and the other at or above it. This
                    // makes the two latitudes differ, so the division below is never by zero, and
                    // a vertex lying on the ray is counted only once.
                    if ((Items[i].Latitude < testy && Items[j].Latitude >= testy) || (Items[j].Latitude < testy && Items[i].Latitude >= testy))
                    {
                        // Interpolates the longitude where the edge crosses latitude testy and
                        // counts the crossing only if it lies at a smaller longitude than the
                        // point.
                        if (Items[i].Longitude + (testy - Items[i].Latitude) / (Items[j].Latitude - Items[i].Latitude) * (Items[j].Longitude - Items[i].Longitude) < testx)
                            c = !c;
                    }
                    i++;
                }

                return c;
            } catch {
                return false;
            }
        }

        public virtual Boolean AreaInGeofence(MapArea area)
        {
            // False for a null area or an empty polygon; otherwise the answer comes from
            // Intersects against the area that GetArea returns.
            return area != null && VertexCount > 0 && area.Intersects(GetArea());
        }

        public void Init(IEnumerable<IMapLocation> newData)
        {
            if (Items == null)
            {
                Items = new List<IMapLocation>();
            }
            else
            {
                Items.Clear();
            }

            // A null newData makes List.AddRange throw, after the old items have already been
            // cleared.
            Items.AddRange(newData);
        }

        public virtual void Init(String wkt, Boolean suppressErrors = false)
        {
            if (Items == null)
                Items = new List<IMapLocation>();
            else
                Items.Clear();

            if (String.IsNullOrEmpty(wkt))
                return;

            Match m;

            // The search for "(" starts at index 1. With "(1 2,3 4)" it finds none, and the whole
            // string is scanned. With "POLYGON (1 2,3 4)" only the text between the first "(" and
            // the next ")" is scanned, or everything after the "(" when no ")" follows.
            Int32 idx = wkt.IndexOf("(", 1);
            if (idx < 0)
            {
                m = MapTools.RegExDouble.Match(wkt);
            } 
            else
            {
                Int32 idx2 = wkt.IndexOf(")", idx + 1);
                m = MapTools.RegExDouble.Match(idx2 > idx ? wkt.Substring(idx + 1, idx2 - idx - 1) : wkt.Substring(idx + 1));
            }

            // Matches are read in pairs: the first number is the longitude and the second is the
            // latitude. A ring written by GetWKT repeats its first vertex at the end, and that
            // repeat becomes one more item here.
            while (m.Success)
            {
                try{
                    Items.Add(new MapLocation(Convert.ToDouble(m.NextMatch().Value, CultureInfo.InvariantCulture), Convert.ToDouble(m.Value, CultureInfo.InvariantCulture)));
                    m = m.NextMatch().NextMatch();
                } catch (Exception e) {
                    if (!suppressErrors)
                        throw new InvalidCastException("Invalid WKT format", e);

                    m = m.NextMatch().NextMatch();
                }
            }
        }

        public String GetWKT(Boolean addLabel = false)
        {
            if (Items == null || Items.Count == 0)
                return String.Empty;

            // An empty polygon returns an empty string. Otherwise, with two items and no label,
            // the output is "(lon0 lat0,lon1 lat1,lon0 lat0)".
            StringBuilder sb = new StringBuilder(addLabel ? "POLYGON (" : "(");

            foreach (IMapLocation item in Items)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1},", item.Longitude, item.Latitude);
            }
            // WKT rings must be closed, so the first vertex is written again. Numbers take a dot as
            // the decimal separator, as Init reads them.
            sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1})", Items[0].Longitude, Items[0].Latitude);

            return sb.ToString();
        }
        #endregion
    }
}
