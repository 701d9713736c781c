/*
 * Shows or hides its game object according to the injected stream of sub-step setups. The object
 * stays active when there is no setup, when the setup's default lock state is unlocked, or when
 * any configured control key is unlocked. Lock states are looked up with a preview flag that is
 * true only while the "Workflows" scene is loaded. The subscription is made in Awake and disposed
 * on destroy.
 */
using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Domain.Workflows;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using System.Linq;
using System.Collections.Generic;
using Zallabex.TrainingApp.Simulation;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// Highlights virtual buttons if corresponding control is available.
    /// </summary>
    public sealed class VirtualHighlighting : MonoBehaviour, IDisposable
    {
        [SerializeField]
        [Tooltip("The control keys for which the button should be highlighted.")]
        private List<String> _controlKeys = new List<String>();

        [CanBeNull] private IDisposable _subscription;
        [Inject] private IObservable<WorkflowSubStepSimulationSetup> _observable = default;

        #region IDisposable
        public void Dispose()
        {
            _subscription?.Dispose();
        }
        #endregion

        private static Boolean IsUnlocked(LockState state)
        {
            return state == LockState.Unlocked;
        }

        private static Boolean UnlockedByDefault([NotNull] WorkflowSubStepSimulationSetup setup)
        {
            return IsUnlocked(setup.DefaultControlLockState);
        }

        /// <summary>
        /// An empty key list yields false, leaving the default lock state as the only way to stay
        /// visible.
        /// </summary>
        private Boolean AnyControlUnlocked([NotNull] WorkflowSubStepSimulationSetup setup)
        {
            Boolean isMlPreview = false;
            var lockStates = new List<LockState>();

            if (IsSceneLoaded("Workflows")) // free-flow training scene
            {
                isMlPreview = true;
            }

            foreach (String key in _controlKeys)
            {
                lockStates.Add(setup.GetControlLockState(key, isMlPreview));
            }

            return lockStates.Any(IsUnlocked);
        }

        private void Awake()
        {
            _subscription = _observable.Subscribe(HandleSetupChange);
        }

        private void HandleSetupChange([CanBeNull] WorkflowSubStepSimulationSetup setup)
        {
            // Deactivating the object does not dispose the subscription, so a later setup can
            // activate it again. Example: with default Locked, key A Locked and key B Unlocked,
            // the object is active; with every key Locked it is inactive.
            gameObject.SetActive(setup == null || IsAnythingUnlocked(setup));
        }

        private Boolean IsAnythingUnlocked([NotNull] WorkflowSubStepSimulationSetup setup)
        {
            return UnlockedByDefault(setup) || AnyControlUnlocked(setup);
        }

        #region MonoBehaviour
        private void OnDestroy()
        {
            Dispose();
        }
        #endregion

        #region Utilities
        private Boolean IsSceneLoaded(String sceneName)
        {
            Scene testScene = SceneManager.GetSceneByName(sceneName);
            return testScene.isLoaded;
        }
        #endregion
    }
}
