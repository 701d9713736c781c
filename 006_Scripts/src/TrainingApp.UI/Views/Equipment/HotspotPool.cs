/*
 * Pools hotspot controls so they can be reused instead of instantiated again. GetHotspot pops a
 * pooled hotspot and reparents and reactivates it under the requested container, or instantiates
 * the template there when the stack is empty. ReturnRange deselects each hotspot, moves it under
 * the pool's own transform, deactivates it and pushes it. Hotspots are given the pool's
 * ToggleGroup when created, so Awake must run before the first GetHotspot.
 */
using System.Collections.Generic;
using System.Linq;
using Zallabex.ALRAREL.Components;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// Component that provides an object pool for hotspot controls.
    /// </summary>
    [RequireComponent(typeof(ToggleGroup))]
    internal sealed class HotspotPool : MonoBehaviour
    {
        [SerializeField]
        [Required]
        [Tooltip("Template prefab for generated hotspots.")]
        [CanBeNull] private Hotspot _hotspotTemplate = null;

        /// <summary>
        /// Holds only returned, inactive hotspots, and the most recently returned one is reused
        /// first.
        /// </summary>
        [NotNull] private readonly Stack<Hotspot> _hotspots = new Stack<Hotspot>();
        private ToggleGroup _group;
        private Transform _transform;

        [NotNull]
        public Hotspot GetHotspot([NotNull] Transform container)
        {
            return !_hotspots.Any()
                       ? CreateHotspot(container)
                       : RecycleHotspot(container);
        }

        internal void ReturnRange([NotNull] IEnumerable<Hotspot> hotspots)
        {
            foreach (var hotspot in hotspots)
            {
                hotspot.Deselect();
                // Moves the hotspot out of the caller's container before it is deactivated and
                // stored.
                hotspot.transform.SetParent(_transform);
                hotspot.gameObject.SetActive(false);
                _hotspots.Push(hotspot);
            }
        }

        private void Awake()
        {
            _transform = transform;
            _group = GetComponent<ToggleGroup>();
        }

        [NotNull]
        private Hotspot CreateHotspot(Transform container)
        {
            // Instantiate places the copy as a child of container. Only new instances get the
            // group here, while recycled ones keep the group they were created with.
            var result = Instantiate(_hotspotTemplate, container);
            result.SetGroup(_group);
            return result;
        }

        [NotNull]
        private Hotspot RecycleHotspot([NotNull] Transform container)
        {
            var result = _hotspots.Pop();
            result.transform.SetParent(container);
            result.gameObject.SetActive(true);
            return result;
        }
    }
}
