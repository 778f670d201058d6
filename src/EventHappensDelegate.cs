/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace RaldaNo.TelreVio
{
    public delegate void EventHappensDelegate();
}
