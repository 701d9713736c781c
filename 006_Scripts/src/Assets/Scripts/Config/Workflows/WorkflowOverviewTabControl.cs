/*
 * Creates and removes the overview's tab toggles. Add instantiates a tab from a template, puts it
 * in the ToggleGroup on this object, labels it, and forwards its selection changes both to the
 * caller's action and to the TabChanged event.
 */
using System;
using System.Linq;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A tab control for a collection of <see cref="IWorkflowOverviewTabItem"/> instances.
    /// </summary>
    [RequireComponent(typeof(ToggleGroup))]
    public sealed class WorkflowOverviewTabControl : MonoBehaviour
    {
        [AssetsOnly]
        [Required]
        [SerializeField]
        WorkflowOverviewTabItem _template = null!;

        internal event Action? TabChanged;

        [NotNull]
        internal IWorkflowOverviewTabItem Add([NotNull] IImmediateTranslations title, [NotNull] Action<bool> action)
        {
            var item = Instantiate(_template, transform);
            item.SetGroup(GetComponent<ToggleGroup>());
            item.SetTitle(title);
            item.SelectionChanged += action;
            item.SelectionChanged += HandleTabChange;
            return item;
        }

        internal void Clear()
        {
            // Children are copied to an array first, and DestroyImmediate removes them at once, so
            // a following Add finds no toggle of the old tabs still on in the group.
            foreach (var child in transform.OfType<Transform>().Select(t => t.gameObject).ToArray())
                DestroyImmediate(child);
        }

        void HandleTabChange(bool _)
        {
            TabChanged?.Invoke();
        }
    }
}
