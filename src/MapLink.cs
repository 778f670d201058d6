/*
 * Pairs a start and a finish location and gives the straight-line distance between them in metres.
 */
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    public class MapLink : IMapLink
    {
        #region Locations

        private IMapLocation m_StartLocation;
        public virtual IMapLocation Start
        {
            get { return m_StartLocation; }
            set { m_StartLocation = value; }
        }

        private IMapLocation m_FinishLocation;
        public virtual IMapLocation Finish
        {
            get { return m_FinishLocation; }
            set { m_FinishLocation = value; }
        }

        public MapLink(IMapLocation startLocation, IMapLocation finishLocation)
        {
            m_StartLocation = startLocation;
            m_FinishLocation = finishLocation;
        }

        #endregion

        public virtual double Distance { 
            get 
            { 
                // Computed again on every read, so changing Start or Finish is reflected at once.
                // The locations are passed exactly as stored, including null.
                return MapTools.GetDirectDistance(m_StartLocation, m_FinishLocation, MapDistanceUnitsEnum.Meter);
            } 
        }
    }
}
