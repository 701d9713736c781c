/*
 * Contract for an element that plays haptic and audio feedback on interactions. Each of the four
 * events (hover entered, hover exited, select entered and select exited) has its own haptic setter
 * and its own audio setter, so there are eight setters in all.
 */
namespace ALRAREL
{
    public interface I_ALRAREL_XR_BaseFeedback : I_ALRAREL_XR_Element
    {
        /// <summary>
        /// The settings use the HapticFeedback and AudioFeedback types nested in
        /// ALRAREL_XR_BaseFeedback, so implementers depend on that class.
        /// </summary>
        public void SetHapticFeedbackOnHoverEntered(ALRAREL_XR_BaseFeedback.HapticFeedback feedback);
        public void SetHapticFeedbackOnHoverExited(ALRAREL_XR_BaseFeedback.HapticFeedback feedback);

        public void SetHapticFeedbackOnSelectEntered(ALRAREL_XR_BaseFeedback.HapticFeedback feedback);
        public void SetHapticFeedbackOnSelectExited(ALRAREL_XR_BaseFeedback.HapticFeedback feedback);

        public void SetAudioFeedbackOnHoverEntered(ALRAREL_XR_BaseFeedback.AudioFeedback feedback);
        public void SetAudioFeedbackOnHoverExited(ALRAREL_XR_BaseFeedback.AudioFeedback feedback);

        public void SetAudioFeedbackOnSelectEntered(ALRAREL_XR_BaseFeedback.AudioFeedback feedback);
        public void SetAudioFeedbackOnSelectExited(ALRAREL_XR_BaseFeedback.AudioFeedback feedback);
    }
}
