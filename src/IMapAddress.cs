/*
 * Address contract built on IMapLocation, so each address also carries a latitude and longitude.
 */
namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Address parts together with the position they resolve to.
    /// </summary>
    public interface IMapAddress : IMapLocation
    {
        string Unit { get; set; }

        string StreetNumber { get; set; }

        string StreetName { get; set; }

        string StreetType { get; set; }

        string Suburb { get; set; }

        string Postcode { get; set; }

        string City { get; set; }

        string State { get; set; }

        string Country { get; set; }

        /// <summary>
        /// Score that the address matchers rewrite on each candidate and compare with their minimum
        /// rank.
        /// </summary>
        int Probability { get; set; }

        bool IsUserAddress { get; set; }

        bool IsEmpty { get; }
    }
}
