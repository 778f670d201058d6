/*
 * A navigation task between two locations, with a distance and a time that are stored but not
 * computed here.
 */
using System;

namespace RaldaNo.TelreVio
{
    public class NavTask : INavTask
    {
        #region Task properties

        /// <summary>
        /// Defaults to a MapLocation at 0,0 with Initialized false, which IsLocationEmpty reports
        /// as empty.
        /// </summary>
        private IMapLocation m_GPSPositionFrom = new MapLocation();
        public virtual IMapLocation GPSPositionFrom
        {
            get { return m_GPSPositionFrom; }
            set { m_GPSPositionFrom = value; }
        }

        private IMapLocation m_GPSPositionTo = new MapLocation();
        public virtual IMapLocation GPSPositionTo
        {
            get { return m_GPSPositionTo; }
            set { m_GPSPositionTo = value; }
        }

        #endregion

        #region Additional

        public Double DistanceMeters { get; set; }

        public Double TimeMinutes { get; set; }

        #endregion

        public NavTask()
        {
        }

        public NavTask(IMapLocation start, IMapLocation end)
        {
            // References are stored as given, null included, with no copy.
            m_GPSPositionFrom = start;
            m_GPSPositionTo = end;
            DistanceMeters = 0;
            TimeMinutes = 0;
        }
    }
}
