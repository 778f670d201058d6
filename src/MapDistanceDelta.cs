/*
 * A plain data holder pairing an Id with a distance and a delta; the debugger view shows only the
 * distance and delta.
 */
using System.Diagnostics;

namespace RaldaNo.TelreVio
{
    [DebuggerDisplay("Distance = {Distance}, Delta = {Delta}")]
    public class MapDistanceDelta
    {
        public long Id
        {
            get; set;
        }

        public double Delta
        {
            get; set;
        }

        public double Distance
        {
            get; set;
        }

        public MapDistanceDelta()
        {
        }
    }
}
