/*
 * MapAddressMatch adds geocoder match details to an address as plain auto-properties, which,
 * unlike the inherited fields, raise no PropertyChanged. They are also not reached by Get and Set,
 * and are not copied by Init or Clone. MapAddressMatchQualityType holds one numeric quality score
 * per address component, with the street holding a list of scores.
 */
using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    public class MapAddressMatch : MapAddress
    {
        #region Properties
        public string Id
        {
            get; set;
        }

        public string Label
        {
            get; set;
        }

        public MapAddressMatchLevelType MatchLevel
        {
            get; set;
        }

        public MapAddressMatchQualityType MatchQuality
        {
            get; set;
        }

        public string MatchType
        {
            get; set;
        }

        public double Relevance
        {
            get; set;
        }
        #endregion Properties

        /// <summary>
        /// The base constructor receives a null address, so the match starts with the cleared
        /// defaults.
        /// </summary>
        public MapAddressMatch()
            : base()
        {
        }
    }

    public class MapAddressMatchQualityType
    {
        #region Properties

        public double HouseNumber
        {
            get; set;
        }

        public double Building
        {
            get; set;
        }

        /// <summary>
        /// Null until assigned, because no constructor creates the list.
        /// </summary>
        public List<double> Street
        {
            get; set;
        }

        public double District
        {
            get; set;
        }

        public double Subdistrict
        {
            get; set;
        }

        public double PostalCode
        {
            get; set;
        }

        public double City
        {
            get; set;
        }

        public double State
        {
            get; set;
        }

        public double Country
        {
            get; set;
        }

        public double County
        {
            get; set;
        }

        #endregion Properties

    }
}
