/*
 * Unity view that builds phase rows from a prefab inside a container and tears them down again,
 * while the injected presenter decides which rows to add. Destroying the view disposes that
 * presenter.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI.Components;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class PhaseSelectionView : ViewBase, IDisposable, IPhaseSelectionView
    {
        [Inject]
        private PhaseSelectionPresenter _presenter;

        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The container to attach the selection items to.")]
        private Transform _container;

        [SerializeField, AssetsOnly, Required, Tooltip("The template prefab for phase selection item.")]
        private PhaseSelectionItemView _template;

        public IItemView AppendItem(Action<WorkflowState> whenSelected, bool isAssessmentAvailable)
        {
            if (whenSelected == null)
            {
                throw new ArgumentNullException(nameof(whenSelected));
            }

            // Without a container no row is made and callers get null.
            if (_container == null)
            {
                return null;
            }

            // Launching the workflow reports Regular and launching the assessment reports
            // Assessment to the same callback; the assessment button is enabled only when asked.
            var item = Instantiate(_template, _container);
            item.WorkflowLaunched += () => whenSelected(WorkflowState.Regular);
            item.AssessmentLaunched += () => whenSelected(WorkflowState.Assessment);
            if (isAssessmentAvailable)
            {
                item.EnableAssessment();
            }

            return item;
        }

        public void Clear()
        {
            if (_container != null)
            {
                // The child list is copied to an array before any Destroy call, so the loop does
                // not walk the transform's live children; Unity removes the objects at the end of
                // the frame.
                foreach (var child in _container.OfType<Transform>().Select(t => t.gameObject).ToArray())
                {
                    Destroy(child);
                }
            }
        }
        
        // IDisposable IMPLEMENTATION

        public void Dispose()
        {
            _presenter.Dispose();
        }

        // OVERRIDDEN METHODS

        protected override void OnAwake()
        {
        }

        protected override void OnDestroy()
        {
            Dispose();
            base.OnDestroy();
        }
    }
}
