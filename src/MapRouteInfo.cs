/*
 * Holds a route's distance and times, plus an optional ready-made Text, and turns them into
 * readable summaries. ToString gives a short form and prefers Text whenever it is set.
 * ConvertToString gives a longer form that shows travel time only when IsRealDistancesUsed is set.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace RaldaNo.TelreVio
{
    [DebuggerDisplay("MapRouteInfo: {ToString()}")]
    public class MapRouteInfo
    {
        /// <summary>
        /// Total distance, metres
        /// </summary>
        public Double DistanceMetres { get; set; }

        /// <summary>
        /// Total time, minutes
        /// </summary>
        public Double TimeMinutes { get; set; }

        /// <summary>
        /// Time with traffic
        /// </summary>
        public Double TrafficTime { get; set; }

        public String Text { get; set; }

        /// <summary>
        /// Flag if real route distances were set instead of straight distances
        /// </summary>
        public Boolean IsRealDistancesUsed { get; set; }

        public MapRouteInfo(Double distance = 0, Double time = 0)
        {
            DistanceMetres = distance;
            TimeMinutes = time;
        }

        public String ConvertToString(Boolean useTrafficTime = false)
        {
            // Traffic time is used only when it is non-zero; otherwise normal time is shown.
            if (Equals(TrafficTime, 0d))
                useTrafficTime = false;

            // With no real distances and both the distance and the chosen time at zero, the stored
            // Text is returned, even if it is null.
            if (!IsRealDistancesUsed && Equals(DistanceMetres, 0d))
            {
                if (Equals(useTrafficTime ? TrafficTime : TimeMinutes, 0d))
                    return Text;
            }

            StringBuilder sb = new StringBuilder("Total Distance: ");

            // Splits the distance into whole kilometres and a remainder. 12345.6 m gives "12 km
            // 345.6 m"; zero prints neither part.
            Double kilometers = Math.Floor(DistanceMetres / 1000);
            Double metre = DistanceMetres - 1000 * kilometers;

            if (kilometers > 0)
                sb.AppendFormat("{0} km ", kilometers);

            if (metre > 0)
                sb.AppendFormat("{0} m ", metre);

            if (IsRealDistancesUsed)
            {
                if (useTrafficTime)
                {
                    sb.Append("Travel time (traffic): ");

                    // Minutes are rounded with Math.Round's default to-even rule, so 2.5 becomes
                    // 2. 1505 minutes shows as "1 days 1 hours 5 mins".
                    TimeSpan tempTime = new TimeSpan(0, (Int32)Math.Round(TrafficTime, 0), 0);

                    if (tempTime.Days > 0)
                        sb.AppendFormat("{0} days ", tempTime.Days);

                    if (tempTime.Hours > 0)
                        sb.AppendFormat("{0} hours ", tempTime.Hours);

                    if (tempTime.Minutes > 0)
                        sb.AppendFormat("{0} mins ", tempTime.Minutes);
                }
                else
                {
                    sb.Append("Travel time: ");

                    TimeSpan tempTime = new TimeSpan(0, (Int32)Math.Round(TimeMinutes, 0), 0);

                    if (tempTime.Days > 0)
                        sb.AppendFormat("{0} days ", tempTime.Days);

                    if (tempTime.Hours > 0)
                        sb.AppendFormat("{0} hours ", tempTime.Hours);

                    if (tempTime.Minutes > 0)
                        sb.AppendFormat("{0} mins ", tempTime.Minutes);
                }
            }
            else
                sb.Append("Used straight distance. Please recalculate.");

            return sb.ToString();
        }

        public override String ToString()
        {
            if (!String.IsNullOrWhiteSpace(Text))
                return Text;

            // Nothing to show: an empty string rather than "0 m".
            if (Equals(DistanceMetres, 0d) && Equals(TimeMinutes, 0d))
                return String.Empty;

            StringBuilder sb = new StringBuilder("");

            // Only values above 1000 switch to kilometres with one decimal: 1500 gives "1.5 km",
            // while exactly 1000 gives "1000 m".
            if (DistanceMetres > 1000)
                sb.AppendFormat("{0} km", Math.Round(DistanceMetres / 1000d, 1));
            else
                sb.AppendFormat("{0} m", Math.Round(DistanceMetres, 0));

            // Zero or negative times are left out. 90 minutes appends " [1h 30m]", and 60 gives "
            // [1h ]" because the hours part keeps its trailing space.
            if (TimeMinutes > 0)
            {
                sb.Append(" [");

                TimeSpan tempTime = new TimeSpan(0, (Int32)Math.Round(TimeMinutes, 0), 0);

                if (tempTime.Days > 0)
                    sb.AppendFormat("{0}d ", tempTime.Days);

                if (tempTime.Hours > 0)
                    sb.AppendFormat("{0}h ", tempTime.Hours);

                if (tempTime.Minutes > 0)
                    sb.AppendFormat("{0}m", tempTime.Minutes);

                sb.Append("]");
            }

            return sb.ToString();
        }
    }
}
