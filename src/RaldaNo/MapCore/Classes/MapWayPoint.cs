/*
 * Holds a route waypoint's location, sequence number, start time, duration and allocation flag,
 * and records when the start time actually changes.
 */
using System;
using RaldaNo.TelreVio;

namespace RaldaNo.MapCore.Classes
{
  public class MapWayPoint : IWayPoint
  {
    private DateTime? m_StartTime;

    public double Latitude { get; set; }

    public double Longitude { get; set; }

    /// <summary>
    /// NaN in either coordinate, or exactly 0,0, counts as no location, so the parameterless
    /// constructor yields an empty location.
    /// </summary>
    public bool IsLocationEmpty => double.IsNaN(Latitude) || double.IsNaN(Longitude) || (Latitude == 0 && Longitude == 0);

    public int SequenceNumber { get; set; }

    public DateTime? StartTime
    {
      get => m_StartTime;
      set
      {
        // Assigning the same value leaves the flag untouched; the flag is never cleared here, so a
        // caller must reset it.
        if (m_StartTime == value) return;

        m_StartTime = value;
        IsStartTimeChanged = true;
      }
    }

    public int DurationMin { get; set; }

    public bool IsAllocateable { get; set; }

    public bool IsStartTimeChanged { get; set; } = false;

    public bool UpdateStartTime()
    {
      return false;
    }

    public MapWayPoint()
    {
    }

    public MapWayPoint(double latitude, double longitude, bool isAllocateable = true)
    {
      this.Latitude = latitude;
      this.Longitude = longitude;
      this.IsAllocateable = isAllocateable;
    }
  }
}
