/*
 * Two process-wide caches store a value of type T for a pair of map locations, keyed by the
 * MapTools.EncodeLocation values of the from and to locations. Each closed generic type gets its
 * own singleton, created lazily under a lock. Lookups return default for a null location or a
 * missing entry. The concurrent variant also exposes Count.
 */
using System.Collections.Concurrent;
using RaldaNo.TelreVio;
using RaldaNo.TelreVio.Tools;

namespace RaldaNo.MapCore.Collections
{
  public class ConcurrentMemoryLocationCache<T>
  {
    private static ConcurrentMemoryLocationCache<T> m_Instance = null;
    private static readonly object m_InstanceLocker = new object();

    /// <summary>
    /// Double-checked: the unlocked read skips locking once the instance exists, and the second
    /// check inside the lock stops two threads from each creating one.
    /// </summary>
    public static ConcurrentMemoryLocationCache<T> Instance
    {
      get
      {
        if (m_Instance != null)
          return m_Instance;

        lock (m_InstanceLocker)
        {
          if (m_Instance != null)
            return m_Instance;

          m_Instance = new ConcurrentMemoryLocationCache<T>();
          return m_Instance;
        }
      }
    }

    readonly ConcurrentDictionary<DualInt64Key, T> m_Cache = new ConcurrentDictionary<DualInt64Key, T>();

    public int Count => m_Cache.Count;

    public void Clear()
    {
      m_Cache.Clear();
    }

    /// <summary>
    /// A stored default value cannot be told apart from a miss or a null location.
    /// </summary>
    public T GetValue(IMapLocation from, IMapLocation to)
    {
      if (from != null
        && to != null
        && m_Cache.TryGetValue(new DualInt64Key(MapTools.EncodeLocation(from), MapTools.EncodeLocation(to)), out T ret))
      {
        return ret;
      }

      return default;
    }

    /// <summary>
    /// Overwrites any existing value for the pair; locations that encode alike share one entry.
    /// </summary>
    public void SetValue(IMapLocation from, IMapLocation to, T value)
    {
      this.m_Cache[new DualInt64Key(MapTools.EncodeLocation(from), MapTools.EncodeLocation(to))] = value;
    }
  }

  public class MemoryLocationCache<T>
  {
    private static MemoryLocationCache<T> m_Instance = null;
    private static readonly object m_InstanceLocker = new object();

    /// <summary>
    /// Lazily created under a lock, with its own instance per type T.
    /// </summary>
    public static MemoryLocationCache<T> Instance
    {
      get
      {
        if (m_Instance != null)
          return m_Instance;

        lock (m_InstanceLocker)
        {
          if (m_Instance != null)
            return m_Instance;

          m_Instance = new MemoryLocationCache<T>();
          return m_Instance;
        }
      }
    }

    readonly ConcurrentDictionary<DualInt64Key, T> m_Cache = new ConcurrentDictionary<DualInt64Key, T>();

    public void Clear()
    {
      m_Cache.Clear();
    }

    public T GetValue(IMapLocation from, IMapLocation to)
    {
      if (from != null && to != null && m_Cache.TryGetValue(new DualInt64Key(MapTools.EncodeLocation(from), MapTools.EncodeLocation(to)), out T ret)) return ret;
      return default;
    }

    /// <summary>
    /// Replaces any value already stored for the encoded pair.
    /// </summary>
    public void SetValue(IMapLocation from, IMapLocation to, T value)
    {
      this.m_Cache[new DualInt64Key(MapTools.EncodeLocation(from), MapTools.EncodeLocation(to))] = value;
    }
  }
}
