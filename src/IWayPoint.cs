/*
 * Location interface that adds nothing to IMapLocation's latitude and longitude.
 */
namespace RaldaNo.TelreVio
{
    public interface IWayPoint : IMapLocation
    {
    }
}
