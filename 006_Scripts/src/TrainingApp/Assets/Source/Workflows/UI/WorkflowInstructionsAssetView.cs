/*
 * Unity view that lists a workflow step's instructions. Display picks the single instructions
 * asset, shows or hides the view by whether one exists, and passes it to the presenter made at
 * injection. Clear removes every entry, and ShowInstruction adds one entry instanced from the
 * template under the container, then fades it in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// Displays the instructions of a <see cref="WorkflowInstructionsAsset"/> as a list, one pop-out entry each.
    /// </summary>
    public sealed class WorkflowInstructionsAssetView : WorkflowAssetViewBase, IWorkflowInstructionsAssetView, IWorkflowLayoutSlot, IDisposable
    {
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("The container to attach the instruction entries to.")]
        private Transform _container;

        [SerializeField, AssetsOnly, Required, Tooltip("The template prefab for an instruction entry.")]
        private WorkflowPopOutInstructionView _template;

        private WorkflowPopOutInstructionsPresenter _presenter;

        [Inject]
        public void Initialize([NotNull] WorkflowPopOutInstructionsPresenterFactory factory)
        {
            _presenter = factory.Create(this);
        }

        public void Display(IEnumerable<WorkflowAssetBase> assets)
        {
            var asset = assets.OfType<WorkflowInstructionsAsset>().SingleOrDefault();
            // The view is deactivated when the step has no instructions asset, yet the presenter
            // still receives the null.
            gameObject.SetActive(asset != null);
            _presenter.Display(asset);
        }

        public void Clear()
        {
            // ToArray copies the children first, so destroying them does not disturb the
            // enumeration. Destroy takes effect only at the end of the frame, so the old entries
            // remain until then.
            foreach (var child in _container.OfType<Transform>().Select(t => t.gameObject).ToArray())
            {
                Destroy(child);
            }
        }

        public void ShowInstruction(int index, IImmediateTranslations instruction, string indent, TimeSpan fadeInDuration,
            InstructionListType listType)
        {
            IWorkflowPopOutInstructionView entry = Instantiate(_template, _container);
            entry.SetText(index, instruction, indent, listType);
            // The duration is converted to float seconds, e.g. 500 ms becomes 0.5.
            entry.FadeIn((float)fadeInDuration.TotalSeconds);
        }

        public void Dispose()
        {
            _presenter.Dispose();
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}
