/*
 * Holds the current stick position, clamped to the unit circle, and four per-direction
 * multipliers. A multiplier is 0 when that direction's control key is locked in the current
 * sub-step setup and 1 otherwise. The multipliers start at 1 in Awake and are recomputed whenever
 * the injected setup stream emits. Position is stored as given, and this class does not apply the
 * multipliers itself.
 */
using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Domain.Workflows;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// Simply virtual joystick for detecting changes along two axes, returning a position as a vector.
    /// </summary>
    public sealed class VirtualJoystick : MonoBehaviour, IDisposable
    {
        [SerializeField] private string _controlKeyPosX = String.Empty;
        [SerializeField] private String _controlKeyPosY = String.Empty;
        [SerializeField] private String _controlKeyNegX = String.Empty;
        [SerializeField] private String _controlKeyNegY = String.Empty;

        [CanBeNull] private IDisposable _subscription;

        internal Vector2 Position { get; private set; }
        internal Single MultiplierPosX { get; private set; }
        internal Single MultiplierPosY { get; private set; }
        internal Single MultiplierNegX { get; private set; }
        internal Single MultiplierNegY { get; private set; }

        #region IDisposable
        public void Dispose()
        {
            _subscription?.Dispose();
        }
        #endregion

        [Inject]
        public void Setup([NotNull] IObservable<WorkflowSubStepSimulationSetup> observable)
        {
            _subscription = observable.Subscribe(HandleSetupChange);
        }

        /// <summary>
        /// Only vectors longer than 1 are normalized. For example, (0.8, 0.8) has sqrMagnitude 1.28
        /// and becomes about (0.707, 0.707), while (0.5, 0.5) is kept as is.
        /// </summary>
        internal void SetPosition(Vector2 position)
        {
            if (position.sqrMagnitude > 1)
            {
                position.Normalize();
            }
            Position = position;
        }

        /// <summary>
        /// A null setup or any lock state other than Locked gives 1. The two branches differ only
        /// in the preview flag, which is true when the "Workflows" scene is loaded.
        /// </summary>
        private static Single GetMultiplier([CanBeNull] WorkflowSubStepSimulationSetup setup, [NotNull] String key)
        {
            var isMlPreview = false;

            if (IsSceneLoaded("Workflows")) // free-flow training scene
            {
                isMlPreview = true;
                return setup != null && IsLocked(setup.GetControlLockState(key, isMlPreview)) ? 0 : 1;
            }
            else // onboarding scene
            {
                isMlPreview = false;
                return setup != null && IsLocked(setup.GetControlLockState(key, isMlPreview)) ? 0 : 1;
            }
        }

        private static Boolean IsLocked(LockState lockState)
        {
            return lockState == LockState.Locked;
        }

        #region MonoBehaviour
        private void Awake()
        {
            // Starting at 1 lets every direction move before the first setup arrives.
            MultiplierPosX = 1;
            MultiplierPosY = 1;
            MultiplierNegX = 1;
            MultiplierNegY= 1;
        }

        private void HandleSetupChange([CanBeNull] WorkflowSubStepSimulationSetup setup)
        {
            // All four are replaced together, so a new setup that no longer locks a key restores
            // its multiplier to 1.
            MultiplierPosX = GetMultiplier(setup, _controlKeyPosX);
            MultiplierNegX = GetMultiplier(setup, _controlKeyNegX);
            MultiplierPosY = GetMultiplier(setup, _controlKeyPosY);
            MultiplierNegY = GetMultiplier(setup, _controlKeyNegY);
        }

        private void OnDestroy()
        {
            Dispose();
        }
        #endregion

        #region Utilities
        private static Boolean IsSceneLoaded(String sceneName)
        {
            Scene testScene = SceneManager.GetSceneByName(sceneName);
            return testScene.isLoaded;
        }
        #endregion
    }
}
