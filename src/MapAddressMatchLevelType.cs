/*
 * Declares an enum with no named members.
 */
namespace RaldaNo.TelreVio
{
    public enum MapAddressMatchLevelType
    {
    }
}
