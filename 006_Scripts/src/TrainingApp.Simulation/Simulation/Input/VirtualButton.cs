/*
 * Tracks the pressed state of an on-screen button and turns press and release requests into
 * events. Pressed, Released and ButtonPressed fire only on a real state change, and Update raises
 * Hold once per frame while the button is held. The lock state comes from an injected stream of
 * sub-step setups, looked up by this button's control key. The preview flag for that lookup is
 * true only when the "Workflows" scene is loaded. While locked, Press, Release and Hold do
 * nothing.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// Simple virtual button used for detecting press and release interactions.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]

    public sealed class VirtualButton : MonoBehaviour, IDisposable
    {
        /// <summary>
        /// Is the button being hold right now?
        /// </summary>
        internal event Action Hold;

        /// <summary>
        /// The button has been pressed.
        /// </summary>
        internal event Action Pressed;

        /// <summary>
        /// The button has been released.
        /// </summary>
        internal event Action Released;

        internal Boolean IsPressed { get; private set; }
        /// <summary>
        /// Raised after Pressed or Released with the button itself and the new IsPressed value, so
        /// one listener can tell which button changed and how.
        /// </summary>
        internal event Action<VirtualButton, Boolean> ButtonPressed;

        [SerializeField] private String _controlKey = String.Empty;

        private Boolean _locked;

        [CanBeNull] private IDisposable _subscription;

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
        /// Calls are ignored while already pressed, so several input sources can call Press and
        /// Release without causing duplicate events.
        /// </summary>
        internal void Press()
        {
            if (_locked) return;
            if (IsPressed) return;

            IsPressed = true;
            Pressed?.Invoke();
            ButtonPressed?.Invoke(this, IsPressed);
        }

        internal void Release()
        {
            if (_locked) return;
            if (!IsPressed) return;

            IsPressed = false;
            Released?.Invoke();
            ButtonPressed?.Invoke(this, IsPressed);
        }

        private void HandleSetupChange([CanBeNull] WorkflowSubStepSimulationSetup setup)
        {
            bool isMlPreview = true;

            if (IsSceneLoaded("Workflows")) // free-flow training scene
            {
                isMlPreview = true;
            }
            else // onboarding scene
            {
                isMlPreview = false;
            }

            // A null setup gives null, which is not Locked, so the button unlocks whenever the
            // stream yields null.
            Boolean locked = setup?.GetControlLockState(_controlKey, isMlPreview) == LockState.Locked;
            // Release runs before _locked is set because Release returns early while locked; this
            // way a lock arriving mid-press still fires Released.
            if (locked && IsPressed) Release();
            _locked = locked;
        }

        #region MonoBehaviour

        private void OnDestroy()
        {
            Dispose();
        }

        private void Update()
        {
            if (_locked) return;
            if (!IsPressed) return;
            Hold?.Invoke();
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
