using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    ///     Visualization facility that reacts to changes of the corresponding instance of <see cref="VirtualJoystick"/>.
    /// </summary>
    [RequireComponent(typeof(VirtualJoystick))]
    public abstract class VirtualJoystickVisualizer : MonoBehaviour
    {
        private VirtualJoystick _joystick;
        /// <summary>
        /// The root is this object's own transform. It is passed to ApplyTransformation every
        /// frame, whether or not the joystick moved.
        /// </summary>
        private Transform _root;

        /// <inheritdoc cref="MonoBehaviour.Awake"/>
        private void Awake()
        {
            _joystick = GetComponent<VirtualJoystick>();
            _root = transform;

            // This runs after the joystick and root are cached, as the last step of Awake.
            OnAwake();
        }

        /// <inheritdoc cref="MonoBehaviour.Update"/>
        private void Update()
            => ApplyTransformation(_joystick, _root);

        /// <summary>Can be overridden to apply the current transformation to <paramref name="root"/>.</summary>
        /// <param name="joystick">The virtual joystick that invoked visual update.</param>
        /// <param name="root">The root transform for the transformation.</param>
        protected abstract void ApplyTransformation([NotNull] VirtualJoystick joystick, [NotNull] Transform root);

        /// <summary>Can be overridden to initialize visualizer during the Unity Awake message.</summary>
        protected abstract void OnAwake();
    }
}
