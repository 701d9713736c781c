/*
 * Copies a TransformMaster's world position and rotation onto this object. While enabled, it
 * registers a callback under its own tag, and removes it when disabled or re-validated.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation
{
  /// <remarks>
  /// Used to keep transform synced.
  /// </remarks>
  [ExecuteInEditMode]
  internal sealed class TransformSlave : MonoBehaviour
  {
    string _currentTag;

    void Awake()
    {
    }

    void Connect()
    {
      // Disconnects first so a changed tag never leaves the callback under the old one. An empty
      // tag registers nothing.
      Disconnect();
      _currentTag = tag;

      if (string.IsNullOrEmpty(_currentTag))
      {
        return;
      }

      TransformMaster.Connect(_currentTag, TrackMasterTransformation);
    }

    void Disconnect()
    {
      if (string.IsNullOrEmpty(_currentTag))
      {
        return;
      }

      TransformMaster.Disconnect(_currentTag, TrackMasterTransformation);
      _currentTag = null;
    }

    void OnDisable()
    {
      Disconnect();
    }

    void OnEnable()
    {
      Connect();
    }

    void OnValidate()
    {
      Disconnect();
      Connect();
    }

    void TrackMasterTransformation(Vector3 position, Quaternion rotation)
    {
      transform.SetPositionAndRotation(position, rotation);
    }
  }
}
