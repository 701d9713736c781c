/*
 * A layout view that builds a key-to-slot dictionary from its inspector mappings on awake. When
 * asked to display a sub-step, it shows itself, faded in or at once, and hands the sub-step to a
 * WorkflowLayoutPresenter that routes assets to slots by key. Hiding fades it out.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A layout view with named slots for individual asset types.
    /// </summary>
    internal sealed class WorkflowLayoutView : ViewBase, IWorkflowLayout
    {
        [Required]
        [SerializeField]
        [Tooltip("The collection of mappings between layout slot keys and layout slots.")]
        Mapping[] _mappings = Array.Empty<Mapping>();

        WorkflowLayoutPresenter _presenter = null!;

        [Serializable]
        sealed class Mapping
        {
            [ChildGameObjectsOnly]
            [Required]
            [SerializeField]
            [Tooltip("The layout slot object.")]
            WorkflowLayoutSlotView _layoutSlot = null!;

            [Required]
            [SerializeField]
            [Tooltip("The key of the layout slot.")]
            string _key = "main";

            [NotNull]
            internal string Key => _key;

            [NotNull]
            internal IWorkflowLayoutSlot LayoutSlot => _layoutSlot;
        }

        void IWorkflowLayout.Display(WorkflowSubStep subStep, bool fade)
        {
            if (fade)
                FadeIn();
            else
                Show();

            _presenter.Display(subStep);
        }

        void IWorkflowLayout.Hide()
        {
            FadeOut();
        }

        protected override void OnAwake()
        {
            // ToDictionary throws if two mappings share a key; keys here are compared
            // case-sensitively, while asset targets are matched against them ignoring case.
            _presenter = new WorkflowLayoutPresenter(_mappings.ToDictionary(m => m.Key, m => m.LayoutSlot));
        }
    }
}
