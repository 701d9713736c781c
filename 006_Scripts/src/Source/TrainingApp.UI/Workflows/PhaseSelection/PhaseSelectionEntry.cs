/*
 * Clickable list entry bound once to a workflow phase: Initialize fills title, description and the
 * AR badge, and a click hands that same phase to LaunchRequested subscribers.
 */
using System;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class PhaseSelectionEntry : ClickableContentBox
    {
        private WorkflowPhase _description;

        [SerializeField, Required, Tooltip("A small badge used to indicate that the phase supports the AR mode.")]
        private GameObject _arBadge;

        internal event Action<WorkflowPhase> LaunchRequested;

        internal void Initialize([NotNull] WorkflowPhase description)
        {
            // A second Initialize call throws, so an entry stays tied to its first phase.
            if (_description != null)
            {
                throw new InvalidOperationException();
            }

            _description = description ?? throw new ArgumentNullException(nameof(description));
            _arBadge.SetActive(_description.ARSupport);
            SetDescription(description.Description);
            SetTitle(description.Title);
        }

        protected override void OnSelected()
        {
            // Before Initialize this passes null.
            LaunchRequested?.Invoke(_description);
        }
    }
}
