using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation
{
  /// <remarks>
  /// Use this component to schedule a number of animation steps. If more steps need to be added in time,
  /// it fits better concepts like finite state machine or graph (not to be confused with scene graph)
  /// to ensure some level of control and order. Ideally, they can also be self contained on clip
  /// completion, allowing this component to serve multiple animated objects.
  /// </remarks>
  internal sealed class ClipScheduler : MonoBehaviour
  {
    readonly List<IClip> _clips = new List<IClip>();
    readonly List<IClip> _currentSet = new List<IClip>();

    internal void Schedule([NotNull] IClip clip)
    {
      // Clips that complete or are refused at start are never added.
      if (clip.Start())
      {
        _clips.Add(clip);
      }
    }

    void FixedUpdate()
    {
      // Iterates over a copy, so clips can be removed, or scheduled from callbacks, without
      // changing the list being enumerated. Newly scheduled clips first update on the next step.
      _currentSet.AddRange(_clips);
      // A fixed timestep makes clip progress independent of frame rate.
      var deltaTime = Time.fixedDeltaTime;

      foreach (var clip in _currentSet)
      {
        if (!clip.Update(deltaTime))
        {
          _clips.Remove(clip);
        }
      }

      _currentSet.Clear();
    }
  }
}
