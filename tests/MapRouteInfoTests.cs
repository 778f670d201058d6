/*
 * Checks the text of MapRouteInfo, whose distance in metres and time in minutes are written out as
 * kilometres, metres, days, hours and minutes.
 */
using Xunit;

namespace RaldaNo.TelreVio.Tests
{
    public class MapRouteInfoTests
    {
        [Fact]
        public void Route_DescribesDistanceAndTime()
        {
            var route = new MapRouteInfo(2500, 61.6) { IsRealDistancesUsed = true };

            // 61.6 minutes is shown as 1 hour 2 minutes, and ToString writes 2500 metres as 2.5
            // km.
            Assert.Equal("Total Distance: 2 km 500 m Travel time: 1 hours 2 mins ", route.ConvertToString());
            Assert.Equal("2.5 km [1h 2m]", route.ToString());
        }

        [Fact]
        public void ConvertToString_TrafficStraightAndTextBranches()
        {
            var route = new MapRouteInfo(1000, 30) { IsRealDistancesUsed = true, TrafficTime = 1500 };
            // 1500 traffic minutes are 25 hours, shown as 1 day 1 hour.
            Assert.Equal("Total Distance: 1 km Travel time (traffic): 1 days 1 hours ", route.ConvertToString(true));

            route.TrafficTime = 0;
            Assert.Equal("Total Distance: 1 km Travel time: 30 mins ", route.ConvertToString(true));
            // A zero traffic time falls back to the plain time, and ToString keeps 1000 as metres.
            Assert.Equal("1000 m [30m]", route.ToString());

            route.IsRealDistancesUsed = false;
            // Without real distances, the time is replaced by a request to recalculate.
            Assert.Equal("Total Distance: 1 km Used straight distance. Please recalculate.", route.ConvertToString());

            var empty = new MapRouteInfo { Text = "No route" };
            Assert.Equal("No route", empty.ConvertToString());
            Assert.Equal("No route", empty.ToString());
            Assert.Equal(string.Empty, new MapRouteInfo().ToString());
        }
    }
}
