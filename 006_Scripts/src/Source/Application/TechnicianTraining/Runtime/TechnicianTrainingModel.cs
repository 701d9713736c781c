/*
 * Drives a small state machine for the technician training section and advances it each frame from
 * Update. Zenject calls SetupModel with the two states and the secondary navigation service, and
 * SetupModel builds the transitions: from entry to selection, from selection to selected (which
 * resets the selected state's completion flag and rebuilds the secondary navigation), and back
 * again when the user navigates back or the selected state completes. A back navigation event only
 * sets a flag that a later update reads. Destruction sets another flag and forces an update with
 * zero elapsed time, so the machine can take its exit transition.
 */
namespace Zallabex.TrainingApp
{
    using System;
    using Domain;
    using FrankenBit.Utilities;
    using Zallabex.Common.Localization;
    using JetBrains.Annotations;
    using TrainingApp.UI.TechnicianTraining;
    using UnityEngine;
    using UnityEngine.Assertions;
    using Zenject;

    /// <summary>
    ///   Performs navigation back within the Technician Training section.
    /// </summary>
    public sealed class TechnicianTrainingModel : MonoBehaviour
    {
        private readonly StateMachine _machine = new StateMachine();
        [Inject] private readonly IBackNavigationNotificationService _backNavigation;
        private bool _destroying;
        [NotNull] private ISecondaryNavigationService _secondaryNavigation;
        [NotNull] private bool _navigateBack;

        /// <summary>
        ///   Sets the model.
        /// </summary>
        /// <param name="selectionState"> The selection state. </param>
        /// <param name="selectedState"> The selected state. </param>
        /// <param name="secondaryNavigation">The secondary navigation service</param>
        [Inject]
        internal void SetupModel(
            [NotNull] TechnicianTrainingSelectionState selectionState,
            [NotNull] TechnicianTrainingSelectedState selectedState,
            [NotNull] ISecondaryNavigationService secondaryNavigation)
        {
            if (selectionState == null)
            {
                throw new ArgumentNullException(nameof(selectionState));
            }

            if (selectedState == null)
            {
                throw new ArgumentNullException(nameof(selectedState));
            }

            _secondaryNavigation = secondaryNavigation ??
                                   throw new ArgumentNullException(nameof(secondaryNavigation));

            _destroying = false;
            _navigateBack = false;

            _machine.AddTransition(DefaultState.Enter, selectionState);

            _machine.AddTransition(selectionState, selectedState)
                .OnTransition((s, t) =>
                {
                    // Clearing _completed here keeps a completion left over from an earlier visit
                    // from sending the machine straight back to selection.
                    t._completed = false;
                    OnTransitionToSiteSelection();
                });

            _machine.AddTransition(selectedState, selectionState)
                .When(s => _navigateBack || s._completed);

            _machine.AddTransition(DefaultState.Any, DefaultState.Exit)
                .When(s => _destroying);

            _backNavigation.NavigatingBack += HandleBackNavigation;
        }

        private void OnTransitionToSiteSelection()
        {
            // Resetting the flag on entry keeps a back press received earlier from returning to
            // selection right away.
            _navigateBack = false;
            _secondaryNavigation.Clear();
            // Leaves a single "Technician Training" entry, and its action does nothing.
            _secondaryNavigation.AddItem(new StaticImmediateText("Technician Training"), () => { });
        }

        private void HandleBackNavigation()
        {
            _navigateBack = true;
        }

        private void Update()
        {
            _machine.Update(Time.deltaTime);
        }

        private void OnDestroy()
        {
            _destroying = true;
            // The zero delta forces one more evaluation while _destroying is true, so the
            // Any-to-Exit transition can run before the object is gone.
            _machine.Update(0.0f);
        }
    }
}
