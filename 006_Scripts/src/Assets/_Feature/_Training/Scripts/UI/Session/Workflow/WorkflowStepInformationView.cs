/*
 * View with two localized labels, one for the phase title and one for the step title. The injected
 * presenter fills them through SetPhaseTitle and SetStepTitle, which reset each label's
 * translations. Dispose passes on to the presenter.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowStepInformationView : MonoBehaviour, IDisposable, IWorkflowStepInformationView
    {
        /// <summary>
        /// Field injection, so Dispose depends on the presenter having been injected first.
        /// </summary>
        [Inject]
        private WorkflowStepInformationPresenter _presenter;

        /// <summary>
        /// The Odin attributes restrict the inspector reference to child objects and flag it when
        /// it is empty.
        /// </summary>
        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The label used to display the title of current phase.")]
        private ImmediateLocalizedText _phaseTitle;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The label used to display the title of current step.")]
        private ImmediateLocalizedText _stepTitle;

        public void Dispose()
        {
            _presenter.Dispose();
        }

        public void SetPhaseTitle(IImmediateTranslations translations)
        {
            _phaseTitle.ResetTranslations(translations);
        }

        public void SetStepTitle(IImmediateTranslations translations)
        {
            _stepTitle.ResetTranslations(translations);
        }

        private void Awake()
        {
        }
    }
}
