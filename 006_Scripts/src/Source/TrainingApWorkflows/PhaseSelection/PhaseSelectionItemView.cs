/*
 * Prefab view for one phase row: its two buttons re-raise their clicks as plain events, so the
 * owner never touches the buttons directly.
 */
using System;
using Zallabex.TrainingApp.UI.Components;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class PhaseSelectionItemView : ContentBox
    {
        [SerializeField] private Button _workflowButton;
        [SerializeField] private Button _assessmentButton;

        public event Action WorkflowLaunched;
        public event Action AssessmentLaunched;

        private void Awake()
        {
            _workflowButton.onClick.AddListener(() => WorkflowLaunched?.Invoke());
            _assessmentButton.onClick.AddListener(() => AssessmentLaunched?.Invoke());
        }

        public void EnableAssessment()
        {
            // Only ever enables; the assessment button's starting state comes from the prefab.
            _assessmentButton.interactable = true;
        }
    }
}
