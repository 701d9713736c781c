/*
 * Groups the rotation, translation and virtual axes assigned in the inspector under one category
 * key, applies device axis setups to them and reports their combined target state. Awake indexes
 * each axis by its Key in a per-type dictionary and subscribes to the repository's setup stream
 * for the category key. Each setup arriving on the main thread is pushed to the matching axes and
 * may reset the sibling AnimatedAxesDevice. Update aggregates the TargetState of every axis each
 * frame and passes the result to the injected listener, and the subscription lives until Dispose
 * or OnDestroy.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Utilities;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UniRx;
using Zenject;

namespace Zallabex.TrainingApp.Simulation.Axis
{
    /// <summary>
    /// Mapping of a collection of axes to the axes defined by a device axis setup.
    /// </summary>
    [RequireComponent(typeof(AnimatedAxesDevice))]
    public sealed class AxisCategory : MonoBehaviour, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Every mapped axis regardless of type, used to aggregate TargetState.
        /// </summary>
        private readonly List<IAxis> _axes = new List<IAxis>();
        /// <summary>
        /// Per-type axis lookups by Key; Dictionary.Add in Awake throws if two axes of the same
        /// type share a key.
        /// </summary>
        private readonly Dictionary<string, RotationAxis> _rotationAxisMappings = new Dictionary<string, RotationAxis>();
        private readonly Dictionary<string, TranslationAxis> _translationAxisMappings = new Dictionary<string, TranslationAxis>();
        private readonly Dictionary<string, VirtualAxis> _virtualAxisMappings = new Dictionary<string, VirtualAxis>();
        /// <summary>
        /// Set in Awake and released in Dispose, which OnDestroy calls.
        /// </summary>
        [CanBeNull]
        private IDisposable _subscription;

        #endregion

        #region Serialized Fields

        /// <summary>
        /// Key of this axis category.
        /// </summary>
        [Required]
        [SerializeField]
        [Tooltip("Key of this axis category.")]
        private string _key = "category";

        /// <summary>
        /// Mappings of rotation axes.
        /// </summary>
        [SerializeField]
        [Tooltip("Mappings of rotation axes.")]
        private RotationAxis[] _rotationAxes = new RotationAxis[0];

        /// <summary>
        /// Mappings of translation axes.
        /// </summary>
        [SerializeField]
        [Tooltip("Mappings of translation axes.")]
        private TranslationAxis[] _translationAxes = new TranslationAxis[0];

        /// <summary>
        /// Mappings of virtual axes.
        /// </summary>
        [SerializeField]
        [Tooltip("Mappings of virtual axes.")]
        private VirtualAxis[] _virtualAxes = new VirtualAxis[0];

        #endregion

        #region Injected Fields

        [Inject]
        private IAxisRepository _axisRepository;

        [Inject]
        private IAxisTargetStateListener _targetListener;

        #endregion

        #region Public Methods

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A NotReached axis wins at once; otherwise the result is Reached if at least one axis is
        /// Reached, and NoTarget when none is, including when there are no axes.
        /// </summary>
        private AxisTargetState AggregateTargetState()
        {
            var state = AxisTargetState.NoTarget;
            foreach (var axis in _axes)
            {
                if (axis.TargetState == AxisTargetState.NotReached)
                {
                    return AxisTargetState.NotReached;
                }

                if (axis.TargetState == AxisTargetState.Reached)
                {
                    state = AxisTargetState.Reached;
                }
            }

            return state;
        }

        private void Awake()
        {
            _rotationAxisMappings.Clear();
            foreach (var axis in _rotationAxes)
            {
                _rotationAxisMappings.Add(axis.Key, axis);
                _axes.Add(axis);
            }

            _translationAxisMappings.Clear();
            foreach (var axis in _translationAxes)
            {
                _translationAxisMappings.Add(axis.Key, axis);
                _axes.Add(axis);
            }
            
            _virtualAxisMappings.Clear();
            foreach (var axis in _virtualAxes)
            {
                _virtualAxisMappings.Add(axis.Key, axis);
                _axes.Add(axis);
            }
            
            // Setups are observed on the main thread because Setup changes Unity components.
            _subscription = _axisRepository.GetDeviceAxisSetup(_key)
                .ObserveOnMainThread()
                .Subscribe(Setup);
        }

        private void OnDestroy() => Dispose();

        private void Setup([NotNull] IDeviceAxisSetup setup)
        {
            // Virtual axes are set up before rotation and translation axes, and setups whose key
            // matches no mapped axis are ignored.
            SetupVirtualAxes(setup);
            SetupRotationAxes(setup);
            SetupTranslationAxes(setup);
            
            // The sibling AnimatedAxesDevice, guaranteed by RequireComponent, resets only when the
            // setup asks for it.
            if(setup.ResetBehavior == DeviceResetBehavior.ResetPosition)
                GetComponent<AnimatedAxesDevice>().ResetPosition();
        }
        
        private void SetupRotationAxes([NotNull] IDeviceAxisSetup setup)
        {
            foreach (var axisSetup in setup.RotationAxes)
            {
                if (_rotationAxisMappings.TryGetValue(axisSetup.Key, out var axis))
                {
                    axis.SetupFrom(axisSetup);
                }
            }
        }

        private void SetupTranslationAxes([NotNull] IDeviceAxisSetup setup)
        {
            foreach (var axisSetup in setup.TranslationAxes)
            {
                if (_translationAxisMappings.TryGetValue(axisSetup.Key, out var axis))
                {
                    axis.SetupFrom(axisSetup);
                }
            }
        }
        
        private void SetupVirtualAxes([NotNull] IDeviceAxisSetup setup)
        {
            foreach (var axisSetup in setup.VirtualAxes)
            {
                if (_virtualAxisMappings.TryGetValue(axisSetup.Key, out var axis))
                {
                    axis.SetupFrom(axisSetup);
                }
            }
        }

        /// <summary>
        /// Reports every frame, whether or not the aggregate changed.
        /// </summary>
        private void Update() => _targetListener.UpdateTargetState(_key, AggregateTargetState());

        #endregion
    }
}
