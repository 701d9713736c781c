/*
 * Video control view. A play-pause toggle and a seek slider report changes through events, setters
 * update both from code, and a flag marks the video control layout.
 */
using System;
namespace Zallabex.TrainingApp.UI.Workflows
{
    public interface IWorkflowVideoControlView
    {
        #region Public Events

        event Action<bool> PlayPauseToggle;
        event Action<float> Seeking;

        #endregion

        #region Public Methods

        /// <summary>
        /// The setters and events are declared separately, so whether setting a value also raises
        /// its event depends on the implementation.
        /// </summary>
        void SetToggleValue(bool value);
        void SetSliderValue(float value);

        void SetIsVideoControlLayout(bool value);

        #endregion
    }
}
