/*
 * Converts DateTime values to whole seconds, and turns durations in seconds into short labels.
 */
using UnityEngine;
using System;

public class TimeHelper : ScriptableObject
{

    /// <summary>
    /// Gets the tick sec.
    /// </summary>
    /// <returns>The tick sec.</returns>
    public static long TickSec()
    {
        // A tick is 100 ns, so dividing by 10,000,000 gives whole seconds since the start of year
        // 1, here in local time.
        return DateTime.Now.Ticks / 10000000;
    }

    /// <summary>
    /// Gets the tick sec.
    /// </summary>
    /// <returns>The tick sec.</returns>
    /// <param name="time">Time.</param>
    public static long TickSec(DateTime time)
    {
        return time.Ticks / 10000000;
    }

    /// <summary>
    /// Shorts the time.
    /// </summary>
    /// <returns>The time.</returns>
    /// <param name="time">Time.</param>
    public static string ShortTime(long time)
    {
        // Integer division truncates: 59 gives <1m, 125 gives 2m, 7200 gives 2h and 90000 gives
        // 1d; negative input also gives <1m.
        if (time < 60) return "<1m";
        
        int val;
        if (time < 3600) {
            val = Mathf.FloorToInt(time / 60);
            return val + "m";
        } else if (time < 86400) {
            val = Mathf.FloorToInt(time / 3600);
            return val + "h";
        }
        
        val = Mathf.FloorToInt(time / 86400);
        return val + "d";
    }
}
