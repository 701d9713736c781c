/*
 * Holds a start and end time for a video slice and maps a 0 to 1 fraction to a millisecond
 * position between them.
 */
using System;
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    public struct TimeSlice
    {
        internal TimeSlice(TimeSpan from, TimeSpan to)
        {
            To   = to;
            From = from;
        }

        internal TimeSpan From { get; }

        internal TimeSpan To { get; }

        internal float GetMilliseconds(float value)
        {
            // Mathf.Lerp clamps value to 0–1. For a slice of 2000–6000 ms, 0.5 gives 4000 and 1.5
            // gives 6000.
            return Mathf.Lerp( (float)From.TotalMilliseconds, (float)To.TotalMilliseconds, value );
        }
    }
}
