using System.Collections.Generic;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Polygon given by its vertices.
    /// </summary>
    public interface IMapGeofence
    {
        List<IMapLocation> Items { get; }
    }
}
