/*
 * Tests the two location-pair caches: each Instance is shared, and each stores one value per
 * ordered pair of locations.
 */
using RaldaNo.MapCore.Collections;
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class LocationCacheTests
    {
        [Fact]
        public void ConcurrentCache_KeepsOneValuePerDirectedPair()
        {
            var cache = ConcurrentMemoryLocationCache<string>.Instance;
            var from = new MapLocation(-33.8688, 151.2093);
            var to = new MapLocation(-37.8136, 144.9631);

            cache.SetValue(from, to, "first");
            // A latitude 1e-10 degrees off hits the same entry, so Count stays 1 and the second
            // value replaces the first.
            cache.SetValue(new MapLocation(-33.8688000001, 151.2093), to, "second");

            Assert.Same(cache, ConcurrentMemoryLocationCache<string>.Instance);
            Assert.Equal(1, cache.Count);
            Assert.Equal("second", cache.GetValue(from, to));
            // The reversed pair is a different key, and a null location gives null instead of
            // throwing.
            Assert.Null(cache.GetValue(to, from));
            Assert.Null(cache.GetValue(null, to));

            cache.Clear();
            Assert.Equal(0, cache.Count);
            Assert.Null(cache.GetValue(from, to));
        }

        [Fact]
        public void MemoryCache_KeepsOneValuePerDirectedPair()
        {
            var cache = MemoryLocationCache<int>.Instance;
            var from = new MapLocation(-33.8688, 151.2093);
            // Only the longitude's sign differs from from, which is enough for a distinct
            // location.
            var to = new MapLocation(-33.8688, -151.2093);

            cache.SetValue(from, to, 42);

            Assert.Equal(42, cache.GetValue(new MapLocation(-33.8688, 151.2093), to));
            // A missing pair returns default(int), 0, for this cache.
            Assert.Equal(0, cache.GetValue(to, from));
            Assert.Equal(0, cache.GetValue(from, null));

            cache.Clear();
            Assert.Equal(0, cache.GetValue(from, to));
        }
    }
}
