/*
 * Declares an interface with no members, usable as a type marker.
 */
namespace RaldaNo.TelreVio
{
    public interface INavTask
    {
    }
}
