/*
 * A latitude/longitude point that raises OnLocationChanged each time either coordinate really
 * changes. Initialized is true only when one of the value constructors set both coordinates or
 * when a string was parsed. It can also be cloned and formatted for display.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    [DataContract]
    [DebuggerDisplay("MapLocation: {Latitude.ToString(\"000.#####\")}, {Longitude.ToString(\"000.#####\")}")]
    public class MapLocation : IMapLocation, IMapClonable<IMapLocation>
    {
        #region Events & Fields

        public event EventHappensDelegate OnLocationChanged;

        private Double m_Latitude;

        private Double m_Longitude;

        #endregion

        #region Location Properties

        [DataMember(Order = 1)]
        public Double Latitude
        {
            get => m_Latitude;
            set
            {
                // Equals on boxed doubles treats NaN as equal to NaN, so assigning NaN over NaN,
                // or the same number again, raises no event.
                if (Equals(m_Latitude, value))
                    return;

                m_Latitude = value;
                OnLocationChanged?.Invoke();
            }
        }

        [DataMember(Order = 2)]
        public Double Longitude
        {
            get => m_Longitude;
            set
            {
                if (Equals(m_Longitude, value))
                    return;

                m_Longitude = value;
                OnLocationChanged?.Invoke();
            }
        }

        /// <summary>
        /// Empty means either coordinate is NaN, or both are exactly zero; a single zero
        /// coordinate, such as (0, 5), does not count as empty.
        /// </summary>
        public Boolean IsLocationEmpty => Double.IsNaN(Latitude) || Double.IsNaN(Longitude) || (Equals(Latitude, 0d) && Equals(Longitude, 0d));

        /// <summary>
        /// Not a data member, so a deserialized location reports false even though its coordinates
        /// are restored.
        /// </summary>
        public Boolean Initialized { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the coordinates at 0,0 and Initialized false, so the new location reads as empty.
        /// </summary>
        public MapLocation()
        {
        }

        public MapLocation(IMapLocation location)
        {
            Latitude = location.Latitude;
            Longitude = location.Longitude;
            Initialized = true;
        }

        public MapLocation(Double latitude, Double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Initialized = true;
        }

        /// <summary>
        /// Expects "lat,lon" with a dot as the decimal separator, whatever the current culture.
        /// </summary>
        public MapLocation(String value)
        {
            if (String.IsNullOrEmpty(value))
                return;

            try {
                String[] splittedValue = value.Split(',');

                // Fewer than two parts leaves the object at its defaults; parts after the second
                // are ignored, so "1.5,2.5,9" gives 1.5, 2.5.
                if (splittedValue.Length <= 1)
                    return;

                Latitude = Convert.ToDouble(splittedValue[0], CultureInfo.InvariantCulture);
                Longitude = Convert.ToDouble(splittedValue[1], CultureInfo.InvariantCulture);

                Initialized = true;
            } catch {
                // A failed parse of the second part leaves the latitude already set from the first
                // part, with Initialized false.
                Initialized = false;
            }
        }

        #endregion

        #region Clone & ToString

        public virtual IMapLocation Clone()
        {
            // The clone is always Initialized, even when the source was not, and it has no event
            // subscribers.
            return new MapLocation(Latitude, Longitude);
        }

        public override String ToString()
        {
            // Pads the integer part to three digits and shows up to five decimals, so 5.5 prints
            // as "005.5".
            return $"{Latitude:000.#####}, {Longitude:000.#####}";
        }

        #endregion
    }
}
