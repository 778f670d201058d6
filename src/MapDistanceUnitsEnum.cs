namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Unit of a distance: EarthRadius gives it in Earth radii (radians), Meter in metres.
    /// </summary>
    public enum MapDistanceUnitsEnum
    {
        EarthRadius,
        Meter
    }
}
