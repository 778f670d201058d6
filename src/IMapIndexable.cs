namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Item that MapIndexedList keys by ObjId.
    /// </summary>
    public interface IMapIndexable<TId>
    {
        TId ObjId { get; }
    }
}
