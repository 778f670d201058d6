/*
 * Declares a Clone method that returns the type parameter T.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapClonable<T>
    {
        T Clone();
    }
}
