using System.Collections;
using System.Text;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
namespace Zallabex.TrainingApp
{
    /// <summary>
    /// A debug utility script that logs the camera stats.
    /// </summary>
    /// <seealso cref="MonoBehaviour" />
    [RequireComponent(typeof(Text))]
    public sealed class CameraStats : MonoBehaviour
    {
        /// <summary>
        /// This is the number of seconds between label refreshes. A single WaitForSeconds is
        /// created when the routine starts, so later changes do not apply to a running routine.
        /// </summary>
        [SerializeField]
        private float _interval = 0.5f;

        private Text _label;

        [SerializeField]
        [Required]
        private Camera _camera = default;

        /// <summary>
        /// This builds a multi-line text block from the camera's current values. Size is the
        /// orthographic size whatever the projection mode.
        /// </summary>
        [NotNull]
        private static string GetStats([NotNull] Camera camera)
        {
            StringBuilder stats = new StringBuilder();
            stats.Append($"Camera {camera.name}");
            stats.Append(string.Format("\n\nSize: {0}\n", camera.orthographicSize));
            stats.Append(string.Format("Clipping Planes: {0} {1}\n", camera.nearClipPlane, camera.farClipPlane));
            stats.Append(string.Format("Viewport Rect: {0}\n", camera.rect));
            stats.Append(string.Format("Depth: {0}\n\n", camera.depth));
            stats.Append($"Projection Matrix:\n{camera.projectionMatrix}");

            return stats.ToString();
        }

        /// <summary>
        /// Awakes this instance.
        /// </summary>
        private void Awake()
        {
            _label = GetComponent<Text>();
            // The host object is destroyed in the frame it awakes.
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Called when object is enabled.
        /// </summary>
        private void OnEnable()
        {
            // Not using 'StartCoroutine' here because of some bug:
            // Basically when creating a new 'WaitForSeconds' (which is what 'TrackStats' does) after having modified
            // the camera 'rect' property will cause the app to crash.
        }

        private IEnumerator TrackStatsRoutine()
        {
            WaitForSeconds wait = new WaitForSeconds(_interval);

            while (enabled)
            {
                _label.text = GetStats(_camera);

                yield return wait;
            }
        }
    }
}
