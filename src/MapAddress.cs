/*
 * Holds one address split into unit, street number, name and type, suburb, postcode, city, state
 * and country, plus coordinates, navigation and display positions, an area, a probability and a
 * user flag. Every setter returns early when the value is unchanged and otherwise raises
 * PropertyChanged, so bindings see only real edits. Init copies from any IMapAddress and can then
 * Normalize, which trims the parts and shortens some country spellings; the constructor and Clone
 * both go through Init. Get and Set reach the fields by trimmed, upper-cased name strings.
 * ToString builds the full address, and CompareTo sorts by descending probability.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

using RaldaNo.Logger;
using RaldaNo.TelreVio.Tools;


namespace RaldaNo.TelreVio
{
    [DebuggerDisplay("MapAddress [{Probability}]: {FullAddress} ({Latitude.ToString(\"000.#####\")}, {Longitude.ToString(\"000.#####\")})")]
    public class MapAddress : IMapAddress, IMapLocation, IComparable, IMapClonable<IMapAddress>, IPropertyAccessor, INotifyPropertyChanged
    {
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Events

        #region Properties

        #region IMapAddress Members
        
        /// <summary>
        /// Reads as the street number, name and type joined with spaces. A line written here is
        /// stored whole in StreetName and the number and type are cleared, so a later read gives
        /// back that line rather than separate parts.
        /// </summary>
        public string AddressLine
        {
            get { return GlobalTools.Join(" ", StreetNumber, StreetName, StreetType); }
            set
            {
                // Compares with the composed line, so writing the text the current parts already
                // produce leaves the parts split and raises nothing.
                if (AddressLine == value) return;
                StreetNumber = StreetType = string.Empty;
                StreetName = value;
                // Runs after the StreetNumber, StreetType and StreetName setters have raised their
                // own events, so listeners get up to four notifications for one assignment.
                OnPropertyChanged("AddressLine");
            }
        }

        public string Unit
        {
            get { return m_Unit; }
            set
            {
                if (m_Unit == value) return;
                m_Unit = value;
                OnPropertyChanged("Unit");
            }
        }

        public string StreetNumber
        {
            get { return m_StreetNumber; }
            set
            {
                if (m_StreetNumber == value) return;
                m_StreetNumber = value;
                OnPropertyChanged("StreetNumber");
            }
        }

        public string StreetName
        {
            get { return m_StreetName; }
            set
            {
                if (m_StreetName == value) return;
                m_StreetName = value;
                OnPropertyChanged("StreetName");
            }
        }

        public string StreetType
        {
            get { return m_StreetType; }
            set
            {
                if (m_StreetType == value) return;
                m_StreetType = value;
                OnPropertyChanged("StreetType");
            }
        }

        public string Suburb
        {
            get { return m_Suburb; }
            set
            {
                if (m_Suburb == value) return;
                m_Suburb = value;
                OnPropertyChanged("Suburb");
            }
        }

        public string Postcode
        {
            get { return m_Postcode; }
            set
            {
                if (m_Postcode == value) return;
                m_Postcode = value;
                OnPropertyChanged("Postcode");
            }
        }

        public string City
        {
            get { return m_City; }
            set
            {
                if (m_City == value) return;
                m_City = value;
                OnPropertyChanged("City");
            }
        }

        public string State
        {
            get { return m_State; }
            set
            {
                if (m_State == value) return;
                m_State = value;
                OnPropertyChanged("State");
            }
        }

        public string Country
        {
            get { return m_Country; }
            set
            {
                if (m_Country == value) return;
                m_Country = value;
                OnPropertyChanged("Country");
            }
        }

        public double Latitude
        {
            get { return m_Latitude; }
            set
            {
                // Equals treats NaN as equal to NaN, so writing NaN over NaN raises no change
                // event, which == would not do.
                if (m_Latitude.Equals(value)) return;
                m_Latitude = value;
                OnPropertyChanged("Latitude");
            }
        }

        public double Longitude
        {
            get { return m_Longitude; }
            set
            {
                if (m_Longitude.Equals(value)) return;
                m_Longitude = value;
                OnPropertyChanged("Longitude");
            }
        }

        public MapArea MapArea
        {
            get { return m_MapArea; }
            set
            {
                // MapArea does not override Equals here, so this is a reference check: assigning a
                // duplicate with the same bounds still replaces the area and raises the event.
                if (object.Equals(m_MapArea, value)) return;
                m_MapArea = value;
                OnPropertyChanged("MapArea");
            }
        }

        public bool IsLocationEmpty
        {
            // Empty when either coordinate is NaN or when both are exactly zero; && binds tighter
            // than ||, so (0, 151.2) is not empty.
            get { return double.IsNaN(Latitude) || double.IsNaN(Longitude) || Latitude.Equals(0d) && Longitude.Equals(0d); }
        }

        public MapLocation NavigationPosition
        {
            get { return m_NavigationPosition; }
            set
            {
                if (object.Equals(m_NavigationPosition, value)) return;
                m_NavigationPosition = value;
                OnPropertyChanged("NavigationPosition");
            }
        }

        public MapLocation DisplayPosition
        {
            get { return m_DisplayPosition; }
            set
            {
                if (object.Equals(m_DisplayPosition, value)) return;
                m_DisplayPosition = value;
                OnPropertyChanged("DisplayPosition");
            }
        }

        /// <summary>
        /// CompareTo orders addresses by this value, highest first.
        /// </summary>
        public int Probability
        {
            get { return m_Probability; }
            set
            {
                if (m_Probability == value) return;
                m_Probability = value;
                OnPropertyChanged("Probability");
            }
        }

        public bool IsUserAddress
        {
            get { return m_IsUserAddress; }
            set
            {
                if (m_IsUserAddress == value) return;
                m_IsUserAddress = value;
                OnPropertyChanged("IsUserAddress");
            }
        }
        #endregion IMapAddress Members

        /// <summary>
        /// ToString prefers this over State whenever it is set.
        /// </summary>
        public string StateName
        {
            get { return m_StateName; }
            set
            {
                if (m_StateName == value) return;
                m_StateName = value;
                OnPropertyChanged("StateName");
            }
        }

        /// <summary>
        /// Copied by Init and reachable through Get and Set, but not used by ToString.
        /// </summary>
        public string CountryName
        {
            get { return m_CountryName; }
            set
            {
                if (m_CountryName == value) return;
                m_CountryName = value;
                OnPropertyChanged("CountryName");
            }
        }
        /// <summary>
        /// True when unit, street number or street type is set; ToString then lists the parts
        /// instead of using the AddressLine containment checks, which a line that sits whole in
        /// StreetName needs.
        /// </summary>
        protected virtual bool IsParsed => !string.IsNullOrEmpty(Unit) || !string.IsNullOrEmpty(StreetNumber) || !string.IsNullOrEmpty(StreetType);
        /// <summary>
        /// Checks only the nine text parts, and treats whitespace-only text as empty; coordinates,
        /// positions, StateName and CountryName play no part.
        /// </summary>
        public bool IsEmpty => string.IsNullOrWhiteSpace(Unit)
                        && string.IsNullOrWhiteSpace(StreetNumber)
                        && string.IsNullOrWhiteSpace(StreetName)
                        && string.IsNullOrWhiteSpace(StreetType)
                        && string.IsNullOrWhiteSpace(Suburb)
                        && string.IsNullOrWhiteSpace(State)
                        && string.IsNullOrWhiteSpace(Postcode)
                        && string.IsNullOrWhiteSpace(City)
                        && string.IsNullOrWhiteSpace(Country);
        
        #endregion Properties

        #region Fields

        /// <summary>
        /// Used only by Set, to record values that fail to convert.
        /// </summary>
        private static readonly ILogWrapper m_Log = LogWrapperManager.GetLogWrapper(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Text parts start empty rather than null, and coordinates start as NaN, so a new address
        /// counts as location-empty.
        /// </summary>
        private string m_Unit = string.Empty;
        private string m_StreetNumber = string.Empty;
        private string m_StreetName = string.Empty;
        private string m_StreetType = string.Empty;
        private string m_Suburb = string.Empty;
        private string m_Postcode = string.Empty;
        private string m_City = string.Empty;
        private string m_State = string.Empty;
        private string m_Country = string.Empty;
        private double m_Latitude = double.NaN;
        private double m_Longitude = double.NaN;
        // These locarions are not traditional COTs GPS locations
        // NavigationPosition is the point location on a street where you would navigate to get to a destination.
        // DisplayPosition is the point location on a stree where a marker would be placed on a map to appear near or inside a building.
        // The values correspond to centerline and buliding addresses described here: https://developer.tomtom.com/blog/how-do-search-api-addresses-work
        private string m_StateName = string.Empty;
        private string m_CountryName = string.Empty;
        private MapLocation m_NavigationPosition;
        private MapLocation m_DisplayPosition;

        private int m_Probability;
        private MapArea m_MapArea;
        private bool m_IsUserAddress;

        #endregion Fields

        /// <summary>
        /// Uses IsNullOrEmpty, unlike IsEmpty, so a suburb holding only spaces counts as present.
        /// </summary>
        public bool IsSuburbEmpty { get { return string.IsNullOrEmpty(Suburb) && string.IsNullOrEmpty(Postcode); } }
        /// <summary>
        /// The negation of MapTools.LocationIsEmpty applied to this address.
        /// </summary>
        public bool IsResolved => !MapTools.LocationIsEmpty(this);
        /// <summary>
        /// Always the same text as ToString.
        /// </summary>
        public string FullAddress => ToString();

        /// <summary>
        /// A null source makes Init call Clear. Since the fields already hold the defaults Clear
        /// writes, a plain new MapAddress() raises no change events.
        /// </summary>
        public MapAddress(IMapAddress address = null, bool normalize = true) { Init(address, normalize); }

        /// <summary>
        /// Clears all address information and initializes all to default
        /// </summary>
        public void Clear()
        {
            // The chained assignment writes the empty string to each part, and each setter raises
            // only if its value changed. StateName, CountryName, MapArea, both positions and
            // IsUserAddress keep their values.
            Unit = StreetNumber = StreetName = StreetType = Suburb = Postcode = City = State = Country = string.Empty;
            Latitude = Longitude = double.NaN;
            Probability = 0;
        }


        /// <summary>
        /// Copies field by field through the setters, so each changed field raises its own event.
        /// With normalize on, a field whose source had padding can raise a second event when it is
        /// trimmed.
        /// </summary>
        public void Init(IMapAddress address, bool normalize = true)
        {
            if (address == null)
            {
                Clear();
                return;
            }

            Unit = address.Unit;
            StreetNumber = address.StreetNumber;
            StreetName = address.StreetName;
            StreetType = address.StreetType;
            Suburb = address.Suburb;
            Postcode = address.Postcode;
            City = address.City;
            State = address.State;
            Country = address.Country;
            Latitude = address.Latitude;
            Longitude = address.Longitude;
            Probability = address.Probability;
            IsUserAddress = address.IsUserAddress;
            // StateName, CountryName, MapArea and both positions come only with a MapAddress; the
            // area and positions are copied, so moving them leaves the source unchanged.
            if (address is MapAddress mapAddress)
            {
                StateName = mapAddress.StateName;
                CountryName = mapAddress.CountryName;
                MapArea = mapAddress.MapArea?.Duplicate();
                NavigationPosition = mapAddress.NavigationPosition?.Clone() as MapLocation;
                DisplayPosition = mapAddress.DisplayPosition?.Clone() as MapLocation;
            }

            // Runs after the copy, so normalization also applies to addresses that came from a
            // source that was never normalized.
            if (normalize) Normalize();
        }

        /// <summary>
        /// Null parts become empty and all parts are trimmed. The country match is exact and
        /// case-sensitive after trimming, so "AUS " becomes "AU" but "Australia" or "aus" stay as
        /// they are.
        /// </summary>
        public virtual void Normalize()
        {
            Unit = (Unit ?? "").Trim();
            StreetNumber = (StreetNumber ?? "").Trim();
            StreetName = (StreetName ?? "").Trim();
            StreetType = (StreetType ?? "").Trim();
            Suburb = (Suburb ?? "").Trim();
            Postcode = (Postcode ?? "").Trim();
            City = (City ?? "").Trim();
            State = (State ?? "").Trim();
            Country = (Country ?? "").Trim();
            switch (Country)
            {
                case "AUS":
                case "AUSTRALIA":
                    Country = "AU";
                    break;
                case "NZL":
                case "NEW ZEALAND":
                    Country = "NZ";
                    break;
            }
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            var other = obj as IMapAddress;
            // A higher probability sorts first. For example, with this at 80 and the other at 50
            // the result is -1; equal probabilities give 0. A null argument, or one that is not an
            // IMapAddress, gives 1, as does another address with higher probability.
            return other != null && other.Probability <= Probability ? (other.Probability < Probability ? -1 : 0) : 1;
        }

        #endregion IComparable Members

        #region IMapClonable<IMapAddress> Members

        /// <summary>
        /// Goes through the constructor with normalize on, so the copy is trimmed even when this
        /// instance is not. It always yields a plain MapAddress, so fields that only a subclass
        /// declares are not carried over.
        /// </summary>
        public IMapAddress Clone() { return new MapAddress(this); }

        #endregion IMapClonable<IMapAddress> Members

        #region IPropertyAccessor Members

        /// <summary>
        /// The key is trimmed and upper-cased, so "streetName" and " STREETNAME " both match. An
        /// unknown or null key returns the string "?" rather than null, and MapArea cannot be read
        /// this way.
        /// </summary>
        public object Get(object target)
        {
            switch ((target ?? string.Empty).ToString().Trim().ToUpper())
            {
                case "UNIT": return Unit;
                case "STREETNUMBER": return StreetNumber;
                case "STREETNAME": return StreetName;
                case "STREETTYPE": return StreetType;
                case "SUBURB": return Suburb;
                case "POSTCODE": return Postcode;
                case "CITY": return City;
                case "STATE": return State;
                case "COUNTRY": return Country;
                case "LATITUDE": return Latitude;
                case "LONGITUDE": return Longitude;
                case "NAVIGATIONPOSITION": return NavigationPosition;
                case "DISPLAYPOSITION": return DisplayPosition;
                case "FULLADDRESS": return FullAddress;
                case "PROBABILITY": return Probability;
                case "ISUSERADDRESS": return IsUserAddress;
                case "STATENAME": return StateName;
                case "COUNTRYNAME": return CountryName;
                default: return "?";
            }
        }

        public void Set(object target, object value)
        {
            try
            {
                switch ((target ?? string.Empty).ToString().Trim().ToUpper())
                {
                    case "UNIT":
                        Unit = Convert.ToString(value);
                        break;
                    case "STREETNUMBER":
                        StreetNumber = Convert.ToString(value);
                        break;
                    case "STREETNAME":
                        StreetName = Convert.ToString(value);
                        break;
                    case "STREETTYPE":
                        StreetType = Convert.ToString(value);
                        break;
                    case "SUBURB":
                        Suburb = Convert.ToString(value);
                        break;
                    case "POSTCODE":
                        Postcode = Convert.ToString(value);
                        break;
                    case "CITY":
                        City = Convert.ToString(value);
                        break;
                    case "STATE":
                        State = Convert.ToString(value);
                        break;
                    case "COUNTRY":
                        Country = Convert.ToString(value);
                        break;
                    case "LATITUDE":
                        Latitude = Convert.ToDouble(value);
                        break;
                    case "LONGITUDE":
                        Longitude = Convert.ToDouble(value);
                        break;
                    case "NAVIGATIONPOSITION":
                        NavigationPosition = value as MapLocation;
                        break;
                    case "DISPLAYPOSITION":
                        DisplayPosition = value as MapLocation;
                        break;
                    case "PROBABILITY":
                        Probability = Convert.ToInt32(value);
                        break;
                    case "ISUSERADDRESS":
                        IsUserAddress = Convert.ToBoolean(value);
                        break;
                    case "STATENAME":
                        StateName = Convert.ToString(value);
                        break;
                    case "COUNTRYNAME":
                        CountryName = Convert.ToString(value);
                        break;
                }
            }
            catch (Exception e)
            {
                m_Log.ErrorFormat("Could not Set value: {0} to {1}", value?.ToString() ?? "???", target, e);
            }
        }

        #endregion IPropertyAccessor Members
        #region Overriden Methods

        /// <summary>
        /// Returns the string representation of the address
        /// </summary>
        /// <returns>a string containing all address bits in the order of precidense.</returns>
        public override string ToString()
        {
            // A parsed address lists its parts in order; an unparsed one starts from AddressLine
            // and appends only the parts that line does not already contain.
            if (IsParsed)
            {
                // Suburb wins over City, which is included only when Suburb is empty, and
                // StateName wins over State. Postcode is always last.
                return GlobalTools.Join(" ", Unit, StreetNumber, StreetName, StreetType, Suburb, string.IsNullOrEmpty(Suburb) ? City : "", string.IsNullOrEmpty(StateName) ? State : StateName, Postcode);
            }
            else
            {
                // Each Contains check runs against the original line, not the growing result, and
                // is case-sensitive. For example, StreetName "12 Main St Ashfield" with Suburb
                // "Ashfield" adds nothing for the suburb.
                var addressLine = AddressLine;
                var sbAddress = new StringBuilder(addressLine);
                if (!string.IsNullOrEmpty(Suburb) && !addressLine.Contains(Suburb))
                {
                    sbAddress.Append(" " + Suburb);
                } else if (!string.IsNullOrEmpty(City) && !addressLine.Contains(City))
                {
                    sbAddress.Append(" " + City);
                }
                if (!string.IsNullOrEmpty(StateName) && !addressLine.Contains(StateName))
                {
                    sbAddress.Append(" " + StateName);
                }
                else if(!string.IsNullOrEmpty(State) && !addressLine.Contains(State))
                {
                    sbAddress.Append(" " + State);
                }
                if (!string.IsNullOrEmpty(Postcode) && !addressLine.Contains(Postcode))
                {
                    sbAddress.Append(" " + Postcode);
                }
                // Trim drops the leading space left when AddressLine is empty; for example, only
                // Suburb "Ashfield" gives "Ashfield".
                return sbAddress.ToString().Trim();
            }
        }

        /// <summary>
        /// The setters pass explicit names; CallerMemberName only fills the name when a caller
        /// omits it.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        #endregion Overriden Methods
    }


}
