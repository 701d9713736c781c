using System.Collections;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;

namespace ALRAREL
{
    /// <summary>
    /// This behaviour adds the ability to send haptic feedback while teleporting.
    /// It could be precepted as annoying, if there are haptic and/or auditory feedbacks for interactions as grab, select, hover. Hence this behaviour ignores feedback oriented on objects and reacts only to <see cref="BaseTeleportationInteractable"/>.     
    /// </summary>
    public class ALRAREL_XR_TeleportFeedback : ALRAREL_XR_BaseFeedback, I_ALRAREL_XR_TeleportFeedback
    {
        // ATTRIBUTES
        // SERIALIZE FIELDS

        [Tooltip("If a HoverEntered follows a HoverExited event in the given timeframe, no event will be triggered.")]
        [SerializeField] private float _hoverExitDelayInSec = 0.1f;

        // SERIALIZE FIELDS
        // RUNTIME FIELDS
        private bool _previousInteractableWasTeleport;
        private Coroutine _hoverExitedFeedbackCoroutine;

        // RUNTIME FIELDS
        // ATTRIBUTES
        
        // PRIVATE METHODS
        protected override void OnHoverExited(HoverExitEventArgs eventArg)
        {
            var interactable = eventArg.interactable;
            if (interactable is BaseTeleportationInteractable)
            {
                // Remembers whether the exited interactable was a teleport target, for the next
                // hover enter.
                _previousInteractableWasTeleport = true;
            }
            else
            {
                _previousInteractableWasTeleport = false;
            }

            if (_hoverExitedFeedbackCoroutine != null)
            {
                StopCoroutine(_hoverExitedFeedbackCoroutine);
            }
            // Exit feedback is delayed by _hoverExitDelayInSec. Restarting the coroutine means
            // only the latest exit produces feedback.
            _hoverExitedFeedbackCoroutine = StartCoroutine(HoverExitedHapticFeedback());
        }
        
        protected override void OnHoverEntered(HoverEnterEventArgs eventArg)
        {
            // standard feedback should not be given, if hover exited and this event were on a basic feedback provider
            if (_previousInteractableWasTeleport && eventArg.interactable is BaseTeleportationInteractable)
            {
                if (_hoverExitedFeedbackCoroutine != null)
                {
                    StopCoroutine(_hoverExitedFeedbackCoroutine);                    
                }
            }
            else
            {
                base.OnHoverEntered(eventArg);
            }
        }
        
        #region Coroutine

        private IEnumerator HoverExitedHapticFeedback()
        {
            yield return new WaitForSeconds(_hoverExitDelayInSec);
            SendHapticFeedbackOnHoverExited();
            PlayAudioFeedbackOnHoverExited();
            // Cleared after the delay so that a later teleport hover enter gives normal feedback
            // again.
            _previousInteractableWasTeleport = false;
        }
        #endregion
        // PRIVATE METHODS
    }
}
