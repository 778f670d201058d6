/*
 * Declares a single read-write IsHighlighted flag for implementing types.
 */
namespace RaldaNo.TelreVio
{
    public interface IMapHighlightable
    {
        bool IsHighlighted { get; set; }
    }
}
