/*
 * Holds one address query, either as a structured IMapAddress or as loose text fields (address
 * line, suburb, state, postcode), and puts it into a canonical upper-case form before resolving.
 * For the free-text form it also strips trailing country, postcode, state and suburb tokens from
 * the address line. A static constructor builds shared read-only tables once per process: two
 * regexes for trailing Australian state or New Zealand names, a long-to-short state map, and a
 * street-type list with its reverse map. The regexes here match case-sensitively, so
 * SimplifyStates only works on text that is already upper case, as Normalize makes it.
 * GetStreetNumberInAddressLine uses GetStreetTypePosInAddressLine to find a number followed by
 * text that ends in a known street type.
 */
using System.Text.RegularExpressions;
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.TelreVio
{
    using System.Collections.Generic;
    using System;
    using System.Linq;

    /// <summary>
    /// A mutable request object: callers set either Address or the loose text fields, call
    /// Normalize, and read the cleaned values back from the same instance.
    /// </summary>
    public class ResolverData
    {
        /// <summary>
        /// Matches only the spelled-out state names plus NZL, anchored to the end of the text;
        /// SimplifyStates uses it to swap a trailing long name for its abbreviation.
        /// </summary>
        private static readonly Regex m_RegexCountryLong;
        /// <summary>
        /// Like the long regex but also matches the abbreviations, so SimplifyStates can strip a
        /// trailing state in either spelling.
        /// </summary>
        private static readonly Regex m_RegexCountryAll;

        /// <summary>
        /// Runs once before first use of the type and fills every static table; the regexes and
        /// dictionaries are declared elsewhere in the class but assigned only here.
        /// </summary>
        static ResolverData()
        {
            // The leading \b and trailing $ mean only a whole trailing token counts: in "10 KING
            // ST NEW SOUTH WALES" the match is "NEW SOUTH WALES", but "BROADWAY" at the end does
            // not match "WA". No IgnoreCase option is set, so lower-case input never matches.
            m_RegexCountryLong = new Regex(
                "\\b(" +
                "NEW SOUTH WALES|QUEENSLAND|VICTORIA|"+
                "TASMANIA|SOUTH AUSTRALIA|"+
                "NORTHERN TERRITORY|AUSTRALIAN CAPITAL TERRITORY|"+
                "WESTERN AUSTRALIA|NEW ZEALAND|NZL"+
            ")$");
            // The alternation order lists each full name before its abbreviation. Because of the $
            // anchor, a line such as "5 HIGH ST SA" still matches "SA" only as a separate final
            // word.
            m_RegexCountryAll = new Regex(
                "\\b(" +
                "NEW SOUTH WALES|NSW|QUEENSLAND|QLD|VICTORIA|VIC|"+
                "TASMANIA|TAS|SOUTH AUSTRALIA|SA|"+
                "NORTHERN TERRITORY|NT|AUSTRALIAN CAPITAL TERRITORY|ACT|"+
                "WESTERN AUSTRALIA|WA|NEW ZEALAND|NZL|NZ"+
            ")$");
            // Each key is one of the alternatives in m_RegexCountryLong, so a match from that
            // regex can always be looked up here. Both "NEW ZEALAND" and "NZL" collapse to "NZ".
            m_Countries = new Dictionary<string, string>
            {
                {"NEW SOUTH WALES", "NSW"},
                {"QUEENSLAND", "QLD"},
                {"VICTORIA", "VIC"},
                {"TASMANIA", "TAS"},
                {"SOUTH AUSTRALIA", "SA"},
                {"NORTHERN TERRITORY", "NT"},
                {"AUSTRALIAN CAPITAL TERRITORY", "ACT"},
                {"WESTERN AUSTRALIA", "WA"},
                {"NEW ZEALAND", "NZ"},
                {"NZL", "NZ"}
            };
            // MapInfo_RoadType_refm6375.html#32993
            m_StreetTypes = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("ACCESS", "ACCS"),
                new KeyValuePair<string, string>("ALLEY", "ALY"),
                new KeyValuePair<string, string>("ALLEYWAY", "ALWY"),
                new KeyValuePair<string, string>("AMBLE", "AMBL"),
                new KeyValuePair<string, string>("ANCHORAGE", "ANCG"),
                new KeyValuePair<string, string>("APPROACH", "APP"),
                new KeyValuePair<string, string>("ARCADE", "ARC"),
                new KeyValuePair<string, string>("ARTERY", "ART"),
                new KeyValuePair<string, string>("AVENUE", "AVE"),
                new KeyValuePair<string, string>("BANK", "BNK"),
                new KeyValuePair<string, string>("BASIN", "BASN"),
                new KeyValuePair<string, string>("BAY", "BY"),
                new KeyValuePair<string, string>("BEACH", "BH"),
                new KeyValuePair<string, string>("BEND", "BND"),
                new KeyValuePair<string, string>("BLOCK", "BLK"),
                new KeyValuePair<string, string>("BOULEVARD", "BLV"),
                new KeyValuePair<string, string>("BOUNDARY", "BNDRY"),
                new KeyValuePair<string, string>("BOWL", "BWL"),
                new KeyValuePair<string, string>("BRACE", "BCE"),
                new KeyValuePair<string, string>("BRAE", "BRAE"),
                new KeyValuePair<string, string>("BRANCH", "BRCH"),
                new KeyValuePair<string, string>("BREAK", "BRK"),
                new KeyValuePair<string, string>("BRIDGE", "BDGE"),
                new KeyValuePair<string, string>("BROADWAY", "BDWY"),
                new KeyValuePair<string, string>("BROW", "BR"),
                new KeyValuePair<string, string>("BYPASS", "BYPA"),
                new KeyValuePair<string, string>("BYWAY", "BYWY"),
                new KeyValuePair<string, string>("CAUSEWAY", "CSEWY"),
                new KeyValuePair<string, string>("CENTRE", "CNTR"),
                new KeyValuePair<string, string>("CENTREWAY", "CNTRWY"),
                new KeyValuePair<string, string>("CHASE", "CH"),
                new KeyValuePair<string, string>("CIRCLE", "CRCLE"),
                new KeyValuePair<string, string>("CIRCLET", "CRCLT"),
                new KeyValuePair<string, string>("CIRCUIT", "CCT"),
                new KeyValuePair<string, string>("CIRCUS", "CRCS"),
                new KeyValuePair<string, string>("CLOSE", "CL"),
                new KeyValuePair<string, string>("COLONNADE", "CLDE"),
                new KeyValuePair<string, string>("COMMON", "CMMN"),
                new KeyValuePair<string, string>("COMMUNITY", "COMM"),
                new KeyValuePair<string, string>("CONCOURSE", "CNCRSE"),
                new KeyValuePair<string, string>("CONNECTION", "CNNCTN"),
                new KeyValuePair<string, string>("COPSE", "CPSE"),
                new KeyValuePair<string, string>("CORNER", "CNR"),
                new KeyValuePair<string, string>("CORSO", "CORSO"),
                new KeyValuePair<string, string>("COURSE", "CORS"),
                new KeyValuePair<string, string>("COURT", "CRT"),
                new KeyValuePair<string, string>("COURTYARD", "CRTYD"),
                new KeyValuePair<string, string>("COVE", "COVE"),
                new KeyValuePair<string, string>("CREEK", "CK"),
                new KeyValuePair<string, string>("CRESCENT", "CRS"),
                new KeyValuePair<string, string>("CRESCENT", "CRES"),
                new KeyValuePair<string, string>("CRESCENT", "CR"),
                new KeyValuePair<string, string>("CREST", "CREST"),
                new KeyValuePair<string, string>("CRIEF", "CRF"),
                new KeyValuePair<string, string>("CROSS", "CRSS"),
                new KeyValuePair<string, string>("CROSSING", "CRSNG"),
                new KeyValuePair<string, string>("CROSSROAD", "CRD"),
                new KeyValuePair<string, string>("CROSSWAY", "CRSWY"),
                new KeyValuePair<string, string>("CRUISEWAY", "CRUISWY"),
                new KeyValuePair<string, string>("CUL DE SAC", "CDS"),
                new KeyValuePair<string, string>("CUTTING", "CTTG"),
                new KeyValuePair<string, string>("DALE", "DALE"),
                new KeyValuePair<string, string>("DELL", "DELL"),
                new KeyValuePair<string, string>("DEVIATION", "DVTN"),
                new KeyValuePair<string, string>("DIP", "DIP"),
                new KeyValuePair<string, string>("DISTRIBUTOR", "DSTR"),
                new KeyValuePair<string, string>("DOWNS", "DWNS"),
                new KeyValuePair<string, string>("DRIVE", "DRV"),
                new KeyValuePair<string, string>("DRIVEWAY", "DRWY"),
                new KeyValuePair<string, string>("EASEMENT", "EASMNT"),
                new KeyValuePair<string, string>("EDGE", "EDGE"),
                new KeyValuePair<string, string>("ELBOW", "ELB"),
                new KeyValuePair<string, string>("END", "END"),
                new KeyValuePair<string, string>("ENTRANCE", "ENT"),
                new KeyValuePair<string, string>("ESPLANADE", "ESP"),
                new KeyValuePair<string, string>("ESTATE", "EST"),
                new KeyValuePair<string, string>("EXPRESSWAY", "EXPWY"),
                new KeyValuePair<string, string>("EXTENSION", "EXT"),
                new KeyValuePair<string, string>("FAIR", "FAIR"),
                new KeyValuePair<string, string>("FAIRWAY", "FRWY"),
                new KeyValuePair<string, string>("FIRE TRACK", "FTRK"),
                new KeyValuePair<string, string>("FIRETRAIL", "FITR"),
                new KeyValuePair<string, string>("FLAT", "FLAT"),
                new KeyValuePair<string, string>("FOLLOW", "FOLW"),
                new KeyValuePair<string, string>("FOOTWAY", "FTWY"),
                new KeyValuePair<string, string>("FORESHORE", "FSHR"),
                new KeyValuePair<string, string>("FORMATION", "FORM"),
                new KeyValuePair<string, string>("FREEWAY", "FWY"),
                new KeyValuePair<string, string>("FRONT", "FRNT"),
                new KeyValuePair<string, string>("FRONTAGE", "FRNTGE"),
                new KeyValuePair<string, string>("GAP", "GAP"),
                new KeyValuePair<string, string>("GARDEN", "GARDN"),
                new KeyValuePair<string, string>("GARDENS", "GARDNS"),
                new KeyValuePair<string, string>("GATE", "GTE"),
                new KeyValuePair<string, string>("GATES", "GTES"),
                new KeyValuePair<string, string>("GATEWAY", "GTWY"),
                new KeyValuePair<string, string>("GLADE", "GLADE"),
                new KeyValuePair<string, string>("GLEN", "GLEN"),
                new KeyValuePair<string, string>("GRANGE", "GRNGE"),
                new KeyValuePair<string, string>("GREEN", "GRN"),
                new KeyValuePair<string, string>("GROUND", "GRND"),
                new KeyValuePair<string, string>("GROVE", "GR"),
                new KeyValuePair<string, string>("GULLY", "GLY"),
                new KeyValuePair<string, string>("HEATH", "HTH"),
                new KeyValuePair<string, string>("HEIGHTS", "HTS"),
                new KeyValuePair<string, string>("HIGHROAD", "HRD"),
                new KeyValuePair<string, string>("HIGHWAY", "HWY"),
                new KeyValuePair<string, string>("HILL", "HL"),
                new KeyValuePair<string, string>("HILLSIDE", "HLSD"),
                new KeyValuePair<string, string>("INTERCHANGE", "INT"),
                new KeyValuePair<string, string>("INTERSECTION", "INTN"),
                new KeyValuePair<string, string>("ISLAND", "IS"),
                new KeyValuePair<string, string>("JUNCTION", "JN"),
                new KeyValuePair<string, string>("KEY", "KEY"),
                new KeyValuePair<string, string>("KNOLL", "KNOLL"),
                new KeyValuePair<string, string>("LANDING", "LDG"),
                new KeyValuePair<string, string>("LANE", "LA"),
                new KeyValuePair<string, string>("LANEWAY", "LNWY"),
                new KeyValuePair<string, string>("LEES", "LEES"),
                new KeyValuePair<string, string>("LINE", "LINE"),
                new KeyValuePair<string, string>("LINK", "LINK"),
                new KeyValuePair<string, string>("LITTLE", "LT"),
                new KeyValuePair<string, string>("LOCATION", "LCN"),
                new KeyValuePair<string, string>("LOOKOUT", "LKT"),
                new KeyValuePair<string, string>("LOOP", "LOOP"),
                new KeyValuePair<string, string>("LOWER", "LR"),
                new KeyValuePair<string, string>("MALL", "MALL"),
                new KeyValuePair<string, string>("MEANDER", "MNDR"),
                new KeyValuePair<string, string>("MEW", "MEW"),
                new KeyValuePair<string, string>("MEWS", "MEWS"),
                new KeyValuePair<string, string>("MOTORWAY", "MWY"),
                new KeyValuePair<string, string>("MOUNT", "MT"),
                new KeyValuePair<string, string>("NOOK", "NOOK"),
                new KeyValuePair<string, string>("OUTLOOK", "OUTLK"),
                new KeyValuePair<string, string>("PARADE", "PDE"),
                new KeyValuePair<string, string>("PARADISE", "PDSE"),
                new KeyValuePair<string, string>("PARK", "PK"),
                new KeyValuePair<string, string>("PARKLANDS", "PKLD"),
                new KeyValuePair<string, string>("PARKWAY", "PKWY"),
                new KeyValuePair<string, string>("PART", "PART"),
                new KeyValuePair<string, string>("PASS", "PASS"),
                new KeyValuePair<string, string>("PATH", "PTH"),
                new KeyValuePair<string, string>("PATHWAY", "PTHWY"),
                new KeyValuePair<string, string>("PIAZZA", "PIAZ"),
                new KeyValuePair<string, string>("PIER", "PR"),
                new KeyValuePair<string, string>("PLACE", "PL"),
                new KeyValuePair<string, string>("PLATEAU", "PLAT"),
                new KeyValuePair<string, string>("PLAZA", "PLZ"),
                new KeyValuePair<string, string>("POCKET", "PKT"),
                new KeyValuePair<string, string>("POINT", "PT"),
                new KeyValuePair<string, string>("PORT", "PRT"),
                new KeyValuePair<string, string>("PROMENADE", "PRM"),
                new KeyValuePair<string, string>("PURSUIT", "PUR"),
                new KeyValuePair<string, string>("QUAD", "QUAD"),
                new KeyValuePair<string, string>("QUADRANGLE", "QDGL"),
                new KeyValuePair<string, string>("QUADRANT", "QDT"),
                new KeyValuePair<string, string>("QUAY", "QY"),
                new KeyValuePair<string, string>("QUAYS", "QYS"),
                new KeyValuePair<string, string>("RACECOURSE", "RACECRSE"),
                new KeyValuePair<string, string>("RAILWAY SIDING", "RLYSDNG"),
                new KeyValuePair<string, string>("RAMBLE", "RAMBLE"),
                new KeyValuePair<string, string>("RAMP", "RAMP"),
                new KeyValuePair<string, string>("RANGE", "RNGE"),
                new KeyValuePair<string, string>("REACH", "RCH"),
                new KeyValuePair<string, string>("RESERVE", "RSRVE"),
                new KeyValuePair<string, string>("REST", "RST"),
                new KeyValuePair<string, string>("RETREAT", "RET"),
                new KeyValuePair<string, string>("RETURN", "RTRN"),
                new KeyValuePair<string, string>("RIDE", "RDE"),
                new KeyValuePair<string, string>("RIDGE", "RDG"),
                new KeyValuePair<string, string>("RIDGEWAY", "RGWY"),
                new KeyValuePair<string, string>("RIGHT OF WAY", "ROWY"),
                new KeyValuePair<string, string>("RING", "RING"),
                new KeyValuePair<string, string>("RISE", "RSE"),
                new KeyValuePair<string, string>("RIVER", "RVR"),
                new KeyValuePair<string, string>("RIVERWAY", "RVWY"),
                new KeyValuePair<string, string>("RIVIERA", "RVRA"),
                new KeyValuePair<string, string>("ROAD", "RD"),
                new KeyValuePair<string, string>("ROADS", "RDS"),
                new KeyValuePair<string, string>("ROADSIDE", "RDSIDE"),
                new KeyValuePair<string, string>("ROADWAY", "RDWY"),
                new KeyValuePair<string, string>("RONDE", "RNDE"),
                new KeyValuePair<string, string>("ROSEBOWL", "RSBL"),
                new KeyValuePair<string, string>("ROTARY", "RTY"),
                new KeyValuePair<string, string>("ROUND", "RND"),
                new KeyValuePair<string, string>("ROUTE", "RTE"),
                new KeyValuePair<string, string>("ROW", "RW"),
                new KeyValuePair<string, string>("ROWE", "RWE"),
                new KeyValuePair<string, string>("RUE", "RUE"),
                new KeyValuePair<string, string>("RUN", "RUN"),
                new KeyValuePair<string, string>("SERVICE WAY", "SWY"),
                new KeyValuePair<string, string>("SIDING", "SDNG"),
                new KeyValuePair<string, string>("SLOPE", "SLPE"),
                new KeyValuePair<string, string>("SOUND", "SND"),
                new KeyValuePair<string, string>("SPUR", "SPUR"),
                new KeyValuePair<string, string>("SQUARE", "SQ"),
                new KeyValuePair<string, string>("STAIRS", "STRS"),
                new KeyValuePair<string, string>("STATE HIGHWAY", "SHWY"),
                new KeyValuePair<string, string>("STATION", "STN"),
                new KeyValuePair<string, string>("STEPS", "STEPS"),
                new KeyValuePair<string, string>("STRAIGHT", "STRGHT"),
                new KeyValuePair<string, string>("STRAND", "STRA"),
                new KeyValuePair<string, string>("STREET", "ST"),
                new KeyValuePair<string, string>("STRIP", "STP"),
                new KeyValuePair<string, string>("SUBWAY", "SBWY"),
                new KeyValuePair<string, string>("TARN", "TN"),
                new KeyValuePair<string, string>("TERRACE", "TCE"),
                new KeyValuePair<string, string>("THOROUGHFARE", "TFARE"),
                new KeyValuePair<string, string>("TOLLWAY", "TLWY"),
                new KeyValuePair<string, string>("TOP", "TOP"),
                new KeyValuePair<string, string>("TOR", "TOR"),
                new KeyValuePair<string, string>("TOWER", "TWR"),
                new KeyValuePair<string, string>("TOWERS", "TWRS"),
                new KeyValuePair<string, string>("TRACK", "TRK"),
                new KeyValuePair<string, string>("TRAIL", "TRL"),
                new KeyValuePair<string, string>("TRAILER", "TRLR"),
                new KeyValuePair<string, string>("TRIANGLE", "TRI"),
                new KeyValuePair<string, string>("TRUNKWAY", "TKWY"),
                new KeyValuePair<string, string>("TURN", "TURN"),
                new KeyValuePair<string, string>("UNDERPASS", "UPAS"),
                new KeyValuePair<string, string>("UPPER", "UPR"),
                new KeyValuePair<string, string>("VALE", "VL"),
                new KeyValuePair<string, string>("VIADUCT", "VDCT"),
                new KeyValuePair<string, string>("VIEW", "VW"),
                new KeyValuePair<string, string>("VILLAS", "VLLS"),
                new KeyValuePair<string, string>("VISTA", "VIS"),
                new KeyValuePair<string, string>("WADE", "WADE"),
                new KeyValuePair<string, string>("WALK", "WLK"),
                new KeyValuePair<string, string>("WALKWAY", "WLKWY"),
                new KeyValuePair<string, string>("WATERS", "WTRS"),
                new KeyValuePair<string, string>("WAY", "WAY"),
                new KeyValuePair<string, string>("WHARF", "WHF"),
                new KeyValuePair<string, string>("WOOD", "WOOD"),
                new KeyValuePair<string, string>("WYND", "WYD"),
                new KeyValuePair<string, string>("YARD", "YD")
            };
            // Builds the reverse lookup from short form to long name. CRESCENT appears three times
            // in the list, so "CRS", "CRES" and "CR" all map back to "CRESCENT". If two long names
            // shared a short form, the later one in list order would win, because the indexer
            // overwrites.
            m_ShortStreetTypes = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> longShortPair in m_StreetTypes)
                m_ShortStreetTypes[longShortPair.Value] = longShortPair.Key;
        }

        /// <summary>
        /// Both limits start at -1 rather than the int default of 0. The rest of the class never
        /// reads them.
        /// </summary>
        public ResolverData()
        {
            MaxGuesses = -1;
            MinRank = -1;
        }

        /// <summary>
        /// When set, this takes priority over the loose text fields in GetSuburb, GetPostcode,
        /// Normalize and ToString.
        /// </summary>
        public IMapAddress Address { get; set; }
        public string AddressLine { get; set; }
        public string Suburb { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string Postcode { get; set; }
        public int MaxGuesses { get; set; }
        public int MinRank { get; set; }
        public bool ShowForm { get; set; }
        public ResolvingParametersEnum? Parameters { get; set; }

        /// <summary>
        /// True when at least one of Address (non-null and not empty), AddressLine, Suburb, State
        /// or Postcode has content. Country is not considered. For example, a request with only
        /// Postcode "2000" has data, while one with only Country "AU" does not.
        /// </summary>
        public bool HasData
        {
            get
            {
                // Written as "not (everything blank)". Postcode sits outside the inner group, but
                // the result is the same as a plain conjunction of all five blank checks.
                return !(((Address == null || Address.IsEmpty) &&
                          string.IsNullOrWhiteSpace(AddressLine) &&
                          string.IsNullOrWhiteSpace(Suburb) &&
                          string.IsNullOrWhiteSpace(State)) && string.IsNullOrWhiteSpace(Postcode));
            }
        }

        /// <summary>
        /// Reads from Address whenever it is non-null, even if its Suburb is empty, so the loose
        /// Suburb field is ignored in that case.
        /// </summary>
        public string GetSuburb()
        {
            if (Address != null) return Address.Suburb;
            return Suburb;
        }

        /// <summary>
        /// Same priority rule as GetSuburb: a non-null Address wins even when its Postcode is
        /// blank.
        /// </summary>
        public string GetPostcode()
        {
            if (Address != null) return Address.Postcode;
            return Postcode;
        }

        /// <summary>
        /// Removes value only when it is the exact tail of inputString and is preceded by a space
        /// or comma. The separator itself is dropped and any trailing delimiters are trimmed.
        /// Example: "12 MAIN ST SYDNEY 2000" with "2000" finds lastPos 18, 22-18 equals 4, and the
        /// character at 17 is a space, so the result is "12 MAIN ST SYDNEY". Otherwise the input
        /// comes back unchanged.
        /// </summary>
        public static string RemoveLast(string inputString, string value)
        {
            // An empty value would always be found at the end, so it is treated as nothing to
            // remove. value must not be null here, because .Length is read directly.
            if (value.Length == 0) return inputString;
            if (inputString.Length < value.Length) return inputString;
            int lastPos = inputString.LastIndexOf(value, StringComparison.Ordinal);
            // A position of 0 means value is the whole string or its start, and there is no
            // preceding separator character to inspect. -1 means value was not found.
            if (lastPos <= 0) return inputString;
            // Only the last occurrence is checked. If it is not flush with the end, the method
            // does nothing, even when an earlier copy exists.
            if (inputString.Length - lastPos != value.Length) return inputString;
            char prevChar = inputString[lastPos - 1];
            if (prevChar == ' ' || prevChar == ',') return inputString.Substring(0, lastPos - 1).TrimEnd(AddressResolverHelper.WordDelimiters);
            return inputString;
        }

        /// <summary>
        /// Cleans this instance in place and returns it for chaining. With Address set, only
        /// Address fields are touched and AddressLine is left as is. Otherwise Suburb, State and
        /// Postcode are cleaned first, because the address-line cleanup below uses their normalized
        /// values to decide what to strip.
        /// </summary>
        public ResolverData Normalize()
        {
            if (Address != null)
            {
                // The street number is trimmed but keeps its case and internal characters, unlike
                // the name fields below.
                Address.StreetNumber = (Address.StreetNumber ?? "").Trim(AddressResolverHelper.WordDelimiters);
                // Null becomes empty. Text is upper-cased, each AddressResolverHelper.RegEx match
                // is replaced with a space, and the ends are trimmed. Later lookups compare
                // against upper-case tables, which is why the case change matters.
                Address.StreetName = AddressResolverHelper.RegEx.Replace((Address.StreetName ?? "").ToUpper(), " ").Trim(AddressResolverHelper.WordDelimiters);
                Address.StreetType = AddressResolverHelper.RegEx.Replace((Address.StreetType ?? "").ToUpper(), " ").Trim(AddressResolverHelper.WordDelimiters);
                Address.Suburb = AddressResolverHelper.RegEx.Replace((Address.Suburb ?? "").ToUpper(), " ").Trim(AddressResolverHelper.WordDelimiters);
                Address.State = AddressResolverHelper.RegEx.Replace((Address.State ?? "").ToUpper(), " ").Trim(AddressResolverHelper.WordDelimiters);
                // Postcode and Country only get case and trimming here, not the RegEx replacement
                // used for the name fields.
                Address.Postcode = (Address.Postcode ?? "").ToUpper().Trim(AddressResolverHelper.WordDelimiters);
                Address.Country = (Address.Country ?? "").ToUpper().Trim(AddressResolverHelper.WordDelimiters);
            }
            else
            {
                Suburb = AddressResolverHelper.RegEx.Replace((Suburb ?? "").ToUpper(), " ").Trim(AddressResolverHelper.WordDelimiters);
                State = AddressResolverHelper.RegEx.Replace((State ?? "").ToUpper(), " ").Trim(AddressResolverHelper.WordDelimiters);
                // Unlike the Address branch, the loose Postcode also gets the RegEx replacement,
                // so RemoveLast below compares against the same cleaned form as the address line.
                Postcode = AddressResolverHelper.RegEx.Replace((Postcode ?? "").ToUpper(), " ").Trim(AddressResolverHelper.WordDelimiters);
                // Converts a spelled-out state to its abbreviation, e.g. "QUEENSLAND" becomes
                // "QLD". remove is false, so a value like "NSW" stays as it is.
                if (!string.IsNullOrEmpty(State))
                    State = SimplifyStates(State, false);

                if (!string.IsNullOrWhiteSpace(AddressLine))
                {
                    AddressLine = AddressLine.ToUpper().Trim(AddressResolverHelper.WordDelimiters);
                    // Only the first country-word match is examined, and it is removed only if
                    // fewer than six characters of the line follow it. With "1 X ST SYDNEY
                    // AUSTRALIA 2000", five characters (" 2000") follow, so the word goes.
                    var m = AddressResolverHelper.RegexCountryWord.Match(AddressLine);
                    if (m.Success && AddressLine.Length - m.Index - m.Value.Length < 6) // В конце адреса!
                        AddressLine = AddressLine.Remove(m.Index, m.Value.Length);

                    // Order matters here. The postcode is cut first so the state becomes the last
                    // token. Then SimplifyStates either strips the trailing state, when State is
                    // known, or only abbreviates a long state name at the end. That leaves the
                    // suburb at the end for the check below.
                    AddressLine =
                        SimplifyStates(
                            RemoveLast(
                                AddressResolverHelper.RegEx.Replace(
                                    AddressLine, " "
                                ).Trim(AddressResolverHelper.WordDelimiters),
                                Postcode
                            ),
                            !string.IsNullOrEmpty(State)
                        );

                    // Without a suburb there is nothing more to strip, so the line is returned as
                    // cleaned so far.
                    if (string.IsNullOrEmpty(Suburb))
                        return this;

                    // A multi-word suburb is removed everywhere it appears as a substring, not
                    // only at the end. Only trailing delimiters are trimmed afterwards.
                    if (Suburb.IndexOf(' ') > 0)
                        AddressLine = AddressLine.Replace(Suburb, string.Empty).TrimEnd(AddressResolverHelper.WordDelimiters);
                    else
                    {
                        // RightToLeft makes matches[0] the last whole-word occurrence of the
                        // suburb in the line.
                        var matches = new Regex(@"\b(" + Regex.Escape(Suburb) + @")\b", RegexOptions.RightToLeft).Matches(AddressLine);
                        // The suburb is removed when it occurs more than once, or once at the very
                        // end. A single occurrence elsewhere is kept, so "5 MANLY RD" with suburb
                        // "MANLY" stays intact, while "5 MANLY RD MANLY" loses its final "MANLY".
                        if (matches.Count > 1 || (matches.Count == 1 && matches[0].Index == AddressLine.Length - Suburb.Length))
                        {
                            // The cut also drops the one character before the match (the
                            // separator). For "5 SMITH ST MANLY", pos is 11 and the result is "5
                            // SMITH ST". When pos is 0 nothing is removed.
                            int pos = matches[0].Index;
                            if (pos > 0)
                                AddressLine = AddressLine.Substring(0, pos - 1) + AddressLine.Substring(pos + Suburb.Length);
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Maps each spelled-out state or country name matched by m_RegexCountryLong to its short
        /// code.
        /// </summary>
        private static readonly Dictionary<string, string> m_Countries;

        /// <summary>
        /// With remove true, drops a trailing state in long or short form, e.g. "10 KING ST SYDNEY
        /// NSW" becomes "10 KING ST SYDNEY". With remove false, it only rewrites a trailing long
        /// name to its code, e.g. "HOBART TASMANIA" becomes "HOBART TAS". Matching is
        /// case-sensitive, and a string with no trailing state is returned unchanged.
        /// </summary>
        public static string SimplifyStates(string addrLine, bool remove = true)
        {
            // NSW, QLD, VIC, TAS, SA, NT, ACT, WA
            if (remove)
                return m_RegexCountryAll.Replace(addrLine, string.Empty).TrimEnd(AddressResolverHelper.WordDelimiters);
                
            // The text before the match is kept verbatim, including the separator before the state
            // name.
            Match m = m_RegexCountryLong.Match(addrLine);
            // The ContainsKey check matters only if the regex and the dictionary drift apart.
            // Today every regex alternative is a key.
            if (!m.Success || !m_Countries.ContainsKey(m.ToString())) return addrLine;
            return addrLine.Substring(0, m.Index) + m_Countries[m.ToString()];
        }

        /// <summary>
        /// Long street-type names paired with short forms, in alphabetical order of the long name.
        /// It is kept as a list rather than a dictionary because CRESCENT has three short forms,
        /// and GetShortStreetType returns the first of them.
        /// </summary>
        private static readonly List<KeyValuePair<string, string>> m_StreetTypes;

        // https://en.wikipedia.org/wiki/List_of_street_name_generics_in_Australia
        private static readonly Dictionary<string, string> m_ShortStreetTypes;

        /// <summary>
        /// Prefers the structured Address text. Otherwise it joins the loose fields with spaces.
        /// Country is not part of the loose output.
        /// </summary>
        public override string ToString()
        {
            return Address?.ToString() ?? GlobalTools.Join(" ", AddressLine, Suburb, State, Postcode);
        }

        /// <returns> StreetNumberString, PositionFrom, PositionTo</returns>
        public static Tuple<string, int, int> GetStreetNumberInAddressLine(string addressLine)
        {
            // Walks the AddressResolverHelper.RegexNumbers matches in order. For each non-empty
            // one, it takes the text from that match up to lastPos, which is the line end for the
            // first match and the previously examined match's index after that, and accepts it if
            // that text ends in a known street type. The returned string is trimmed, but the two
            // positions are the raw span bounds, so Item3 minus Item2 can exceed its length. Null
            // means empty input or no match.
            if (string.IsNullOrEmpty(addressLine)) return null;
            int lastPos = addressLine.Length;
            Match numberMatch = AddressResolverHelper.RegexNumbers.Match(addressLine);
            while (numberMatch.Success)
            {
                // Zero-length matches are never candidates, but they still move lastPos below.
                if (numberMatch.Length > 0)
                {
                    string numberToEnd = addressLine.Substring(numberMatch.Index, lastPos - numberMatch.Index).Trim();
                    // Requires a position greater than 0, so a candidate that is only a
                    // street-type word with no number before it is rejected.
                    if (GetStreetTypePosInAddressLine(numberToEnd) > 0)
                        return new Tuple<string, int, int>(numberToEnd, numberMatch.Index, lastPos);
                }
                lastPos = numberMatch.Index;
                numberMatch = numberMatch.NextMatch();
            }
            return null;
        }

        /// <summary>
        /// Returns where the final word, as found by AddressResolverHelper.RegexLastWord, begins,
        /// if that word is a known street type in either short or long form. Otherwise it returns
        /// -1. The word is upper-cased first, so case does not matter here. In "12 GEORGE ST" a
        /// tail of "ST" is found among the short forms.
        /// </summary>
        public static int GetStreetTypePosInAddressLine(string addressLine)
        {
            if (string.IsNullOrEmpty(addressLine)) return -1;

            Match m = AddressResolverHelper.RegexLastWord.Match(addressLine);
            if (!m.Success) return -1;

            string lastWord = addressLine.Substring(m.Index).Trim().ToUpper();
            // Checks the short-form dictionary first, then does a linear scan of the long names.
            if (!m_ShortStreetTypes.ContainsKey(lastWord) && !m_StreetTypes.Exists(x => x.Key == lastWord)) return -1;
            return m.Index;
        }

        /// <summary>
        /// Maps a short form to its long name case-insensitively, e.g. "cr" gives "CRESCENT".
        /// Unknown or empty input is returned as given, in its original case.
        /// </summary>
        public string GetFullStreetType(string shortName)
        {
            if (string.IsNullOrEmpty(shortName)) return shortName;
            string key = shortName.ToUpper();
            if (!m_ShortStreetTypes.ContainsKey(key)) return shortName;
            return m_ShortStreetTypes[key];
        }

        /// <summary>
        /// Maps a long name to its first listed short form, e.g. "crescent" gives "CRS" rather than
        /// "CRES" or "CR". Unknown input is returned unchanged. The list is scanned twice: once for
        /// Exists and once for the first match.
        /// </summary>
        public string GetShortStreetType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName)) return fullName;
            string key = fullName.ToUpper();
            if (!m_StreetTypes.Exists(x => x.Key == key)) return fullName;
            return m_StreetTypes.Where(x => x.Key == key).FirstOrDefault().Value;
        }
    }
}
