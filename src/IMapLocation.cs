namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Geographic position in degrees.
    /// </summary>
    public interface IMapLocation
    {
        double Latitude { get; set; }

        double Longitude { get; set; }

        bool IsLocationEmpty { get; }
    }
}
