/*
 * Every frame, also in edit mode, sends this object's world position and rotation to the callbacks
 * registered under its tag. The registry is static and keyed by tag, so it is shared by all
 * instances, and TransformSlave components add and remove their callbacks there.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation
{
  /// <remarks>
  /// Used to keep transform synced.
  /// </remarks>
  [ExecuteInEditMode]
  internal sealed class TransformMaster : MonoBehaviour
  {
    static readonly Dictionary<string, List<TransformUpdate>> Slaves
        = new Dictionary<string, List<TransformUpdate>>();

    List<TransformUpdate> _slaves;

    internal static void Connect([NotNull] string tag, [NotNull] TransformUpdate slave)
    {
      GetSlaves(tag).Add(slave);
    }

    internal static void Disconnect([NotNull] string tag, [NotNull] TransformUpdate slave)
    {
      if (Slaves.TryGetValue(tag, out var slaves))
      {
        slaves.Remove(slave);
      }
    }

    [NotNull]
    private static List<TransformUpdate> GetSlaves([NotNull] string tag)
    {
      if (Slaves.TryGetValue(tag, out var result))
      {
        return result;
      }

      var newSlaves = new List<TransformUpdate>();

      // The list is created on first use, so subscribers connecting before or after the master's
      // Awake share the same list.
      return Slaves[tag] = newSlaves;
    }

    void Awake()
    {
      _slaves = GetSlaves(tag);
    }

    void Update()
    {
      var root = transform;
      var position = root.position;
      var rotation = root.rotation;

      foreach (var slave in _slaves)
      {
        slave(position, rotation);
      }
    }
  }
}
