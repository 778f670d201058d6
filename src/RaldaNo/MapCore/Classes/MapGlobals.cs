using RaldaNo.TelreVio;

namespace RaldaNo.MapCore.Classes
{
  /// <summary>
  /// The collection exceptions for lists keyed by IIdCode.Id.
  /// </summary>
  public static class MapGlobals
  {
    public static NullIdEx GetNullIdEx(object item)
    {
      return new NullIdEx();
    }

    public static DublicateIdEx<TId> DublicateIdEx<TId>(TId id)
    {
      return new DublicateIdEx<TId>(id);
    }

    public static CanNotAddEx<T, long> CanNotAddEx<T>(T item) where T : IIdCode
    {
      return new CanNotAddEx<T, long>(item);
    }
  }
}
