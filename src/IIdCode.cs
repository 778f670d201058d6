namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Item with a nullable long Id; a missing Id gives ObjId 0, which the indexed lists treat as
    /// no id.
    /// </summary>
    public interface IIdCode : IMapIndexable<long>
    {
        long? Id { get; }

        long IMapIndexable<long>.ObjId => Id ?? 0;
    }
}
