using Zallabex.Common.Localization;
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// Raises back, forward and quit requests. The other members set which buttons are available,
    /// enabled, shown or highlighted.
    /// </summary>
    public interface IWorkflowSubStepNavigationView
    {
        #region Public Events

        event Action Quitting;
        event Action NavigatingBack;
        event Action NavigatingForward;

        #endregion

        #region Public Methods

        void HighlightForwardButton();
        void HighlightQuitButton();

        void SetBackNavigationAvailable(bool available);
        void SetForwardNavigationAvailable(bool available);
        void SetStepInstructions([NotNull] IImmediateTranslations instructions);
        /// <summary>
        /// question may be null, unlike the instructions passed to SetStepInstructions.
        /// </summary>
        void SetStepQuestion([CanBeNull] IImmediateTranslations question);
        /// <summary>
        /// Disable Back button
        /// </summary>
        void DisableBackButton();
        /// <summary>
        /// Enable Back button
        /// </summary>
        void EnableBackButton();
        /// <summary>
        /// Sets display state of QuitButton
        /// </summary>
        void SetDoneButton(bool value);
        /// <summary>
        /// Sets display state of ForwardButton
        /// </summary>
        void SetNextButton(bool value);

        #endregion
    }
}
