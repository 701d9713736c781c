/*
 * Gives haptic and audio feedback for an XR interactor's hover and select events. Awake caches the
 * XRBaseControllerInteractor on the same object and sets up an AudioSource. OnEnable subscribes
 * one handler per event and OnDisable removes them, so feedback happens only while the component
 * is enabled. Each handler sends its haptic cue and then its audio cue, each gated by its own
 * config struct, and the public setters swap those structs at runtime.
 */
using System;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    /// <summary>
    /// Base Feedback that handle haptic and audio output
    /// </summary>
    [RequireComponent(typeof(XRBaseInteractor))]
    public class ALRAREL_XR_BaseFeedback : ALRAREL_XR_Element, I_ALRAREL_XR_BaseFeedback
    {
        #region Structs
        /// <summary>
        /// One haptic cue; amplitude and duration go unchanged to SendHapticImpulse. The Range
        /// attribute only limits inspector editing and the constructor does not clamp, so code can
        /// store an amplitude outside 0 to 1.
        /// </summary>
        [Serializable]
        public struct HapticFeedback
        {
            /// <summary>
            /// Is feedback acitive or not
            /// </summary>
            public bool active;
            /// <summary>
            /// How strong the feedback will be
            /// </summary>
            [Range(0, 1)]
            public float amplitude;
            /// <summary>
            /// For how long the feedback last
            /// </summary>
            public float duration;
            /// <summary>
            /// Haptic Feedback constructor
            /// </summary>
            /// <param name="active">Is the feedback active or not</param>
            /// <param name="amplitude">Strength of the feedback</param>
            /// <param name="duration">Duration of the feedback</param>
            public HapticFeedback(bool active, float amplitude, float duration)
            {
                // Assigns each field as given, with no validation.
                this.active = active;
                this.amplitude = amplitude;
                this.duration = duration;
            }
        }
        /// <summary>
        /// One audio cue; it plays only when active is true and audioClip is not null.
        /// </summary>
        [Serializable]
        public struct AudioFeedback
        {
            /// <summary>
            /// Is feedback acitive or not
            /// </summary>
            public bool active;
            /// <summary>
            /// Audio Clip to play for the feedback
            /// </summary>
            public AudioClip audioClip;

            /// <summary>
            /// Audio Feedback constructor
            /// </summary>
            /// <param name="active">Is the feedback active or not</param>
            /// <param name="audioClip">AudioClip that will be played</param>
            public AudioFeedback(bool active, AudioClip audioClip)
            {
                this.active = active;
                this.audioClip = audioClip;
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Eight cues, one haptic and one audio for each event. A default struct has active set to
        /// false, so an unconfigured cue does nothing.
        /// </summary>
        [Header("Hover")]
        [SerializeField]
        protected internal HapticFeedback _onHoverEnteredHapticFeedback;
        [SerializeField]
        protected internal HapticFeedback _onHoverExitedHapticFeedback;
        [SerializeField]
        protected internal AudioFeedback _onHoverEnteredAudioFeedback;
        [SerializeField]
        protected internal AudioFeedback _onHoverExitedAudioFeedback;
        [Space(10)]
        [Header("Select")]
        [SerializeField]
        protected internal HapticFeedback _onSelectEnteredHapticFeedback;
        [SerializeField]
        protected internal HapticFeedback _onSelectExitedHapticFeedback;
        [SerializeField]
        protected internal AudioFeedback _onSelectEnteredAudioFeedback;
        [SerializeField]
        protected internal AudioFeedback _onSelectExitedAudioFeedback;

        /// <summary>
        /// Set in Awake from this object; OnEnable dereferences it, so the object must carry an
        /// XRBaseControllerInteractor.
        /// </summary>
        protected XRBaseControllerInteractor _baseInteractor = null;

        /// <summary>
        /// Shared by all four audio cues; PlayOneShot lets a new clip overlap one still playing
        /// instead of cutting it off.
        /// </summary>
        private AudioSource _audioSource = null;
        #endregion
        #region MonoBehaviour
        private void Awake()
        {
            _baseInteractor = GetComponent<XRBaseControllerInteractor>();
            _audioSource = gameObject.GetOrAddComponent<AudioSource>();
            // Loop and playOnAwake are turned off so the source stays silent until a cue calls
            // PlayOneShot.
            _audioSource.loop = false;
            _audioSource.playOnAwake = false;
        }

        private void OnEnable()
        {
            // Awake runs before OnEnable, so _baseInteractor is ready here. Subscribing here and
            // removing in OnDisable keeps one listener per event across disable and enable cycles.
            _baseInteractor.hoverEntered.AddListener(OnHoverEntered);
            _baseInteractor.hoverExited.AddListener(OnHoverExited);
            _baseInteractor.selectEntered.AddListener(OnSelectEntered);
            _baseInteractor.selectExited.AddListener(OnSelectExited);
        }

        private void OnDisable()
        {
            _baseInteractor.hoverEntered.RemoveListener(OnHoverEntered);
            _baseInteractor.hoverExited.RemoveListener(OnHoverExited);
            _baseInteractor.selectEntered.RemoveListener(OnSelectEntered);
            _baseInteractor.selectExited.RemoveListener(OnSelectExited);
        }
        #endregion
        #region Functions
        /// <summary>
        /// Send Haptic feedback when select exited
        /// </summary>
        /// <param name="eventArg"></param>
        protected virtual void OnSelectExited(SelectExitEventArgs eventArg)
        {
            // Haptic goes first, then audio; each checks its own flag, so either can fire without
            // the other.
            SendHapticFeedbackOnSelectExited();
            PlayAudioFeedbackOnSelectExited();
        }

        /// <summary>
        /// Send Haptic feedback when select entered
        /// </summary>
        /// <param name="eventArg"></param>
        protected virtual void OnSelectEntered(SelectEnterEventArgs eventArg)
        {
            // Select cues are separate fields from hover cues, so hovering and then selecting the
            // same target can play both.
            SendHapticFeedbackOnSelectEntered();
            PlayAudioFeedbackOnSelectEntered();
        }

        /// <summary>
        /// Send Haptic feedback when hover exited
        /// </summary>
        /// <param name="eventArg"></param>
        protected virtual void OnHoverExited(HoverExitEventArgs eventArg)
        {
            SendHapticFeedbackOnHoverExited();
            PlayAudioFeedbackOnHoverExited();
        }

        /// <summary>
        /// Send Haptic feedback when hover entered
        /// </summary>
        /// <param name="eventArg"></param>
        protected virtual void OnHoverEntered(HoverEnterEventArgs eventArg)
        {
            SendHapticFeedbackOnHoverEntered();
            PlayAudioFeedbackOnHoverEntered();
        }

        /// <summary>
        /// Virtual so a subclass can change or drop a single cue; the handlers call these through
        /// virtual dispatch, so an override runs for the matching event.
        /// </summary>
        protected virtual void PlayAudioFeedbackOnHoverEntered()
        {
            // An active cue with no clip is skipped without error.
            if (_onHoverEnteredAudioFeedback.active && _onHoverEnteredAudioFeedback.audioClip != null)
            {
                _audioSource.PlayOneShot(_onHoverEnteredAudioFeedback.audioClip);
            }
        }

        protected virtual void PlayAudioFeedbackOnHoverExited()
        {
            if (_onHoverExitedAudioFeedback.active && _onHoverExitedAudioFeedback.audioClip != null)
            {
                _audioSource.PlayOneShot(_onHoverExitedAudioFeedback.audioClip);
            }
        }

        protected virtual void SendHapticFeedbackOnHoverEntered()
        {
            // Only active is checked; amplitude and duration are sent as stored, so a zero
            // amplitude still makes an impulse call.
            if (_onHoverEnteredHapticFeedback.active)
            {
                _baseInteractor.SendHapticImpulse(_onHoverEnteredHapticFeedback.amplitude, _onHoverEnteredHapticFeedback.duration);
            }
        }

        protected virtual void SendHapticFeedbackOnHoverExited()
        {
            if (_onHoverExitedHapticFeedback.active)
            {
                _baseInteractor.SendHapticImpulse(_onHoverExitedHapticFeedback.amplitude, _onHoverExitedHapticFeedback.duration);
            }
        }

        protected virtual void PlayAudioFeedbackOnSelectEntered()
        {
            if (_onSelectEnteredAudioFeedback.active && _onSelectEnteredAudioFeedback.audioClip != null)
            {
                _audioSource.PlayOneShot(_onSelectEnteredAudioFeedback.audioClip);
            }
        }

        protected virtual void PlayAudioFeedbackOnSelectExited()
        {
            if (_onSelectExitedAudioFeedback.active && _onSelectExitedAudioFeedback.audioClip != null)
            {
                _audioSource.PlayOneShot(_onSelectExitedAudioFeedback.audioClip);
            }
        }

        protected virtual void SendHapticFeedbackOnSelectEntered()
        {
            // Each of the four haptic methods has this shape and differs only in the field it
            // reads.
            if (_onSelectEnteredHapticFeedback.active)
            {
                _baseInteractor.SendHapticImpulse(_onSelectEnteredHapticFeedback.amplitude, _onSelectEnteredHapticFeedback.duration);
            }
        }

        /// <summary>
        /// Like the others, it reads the field at call time, so a setter call made between select
        /// enter and exit changes what exit gives.
        /// </summary>
        protected virtual void SendHapticFeedbackOnSelectExited()
        {
            if (_onSelectExitedHapticFeedback.active)
            {
                _baseInteractor.SendHapticImpulse(_onSelectExitedHapticFeedback.amplitude, _onSelectExitedHapticFeedback.duration);
            }
        }

        /// <summary>
        /// Each setter replaces the whole struct by value; the new cue applies from the next
        /// matching event, and later edits to the caller's copy have no effect.
        /// </summary>
        public void SetHapticFeedbackOnHoverEntered(HapticFeedback feedback)
        {
            _onHoverEnteredHapticFeedback = feedback;
        }

        public void SetHapticFeedbackOnHoverExited(HapticFeedback feedback)
        {
            _onHoverExitedHapticFeedback = feedback;
        }

        public void SetHapticFeedbackOnSelectEntered(HapticFeedback feedback)
        {
            _onSelectEnteredHapticFeedback = feedback;
        }

        public void SetHapticFeedbackOnSelectExited(HapticFeedback feedback)
        {
            _onSelectExitedHapticFeedback = feedback;
        }

        /// <summary>
        /// Audio setters work the same way; passing active true with a null clip keeps that cue
        /// silent.
        /// </summary>
        public void SetAudioFeedbackOnHoverEntered(AudioFeedback feedback)
        {
            _onHoverEnteredAudioFeedback = feedback;
        }

        public void SetAudioFeedbackOnHoverExited(AudioFeedback feedback)
        {
            _onHoverExitedAudioFeedback = feedback;
        }

        public void SetAudioFeedbackOnSelectEntered(AudioFeedback feedback)
        {
            _onSelectEnteredAudioFeedback = feedback;
        }

        public void SetAudioFeedbackOnSelectExited(AudioFeedback feedback)
        {
            _onSelectExitedAudioFeedback = feedback;
        }
        #endregion
    }
}
