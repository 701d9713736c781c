/*
 * One tab of the overview tab control, backed by a Toggle on the same object. It joins a
 * ToggleGroup, shows a localized title, and reports each toggle value change through
 * SelectionChanged.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A tab item in an instance of <see cref="WorkflowOverviewTabControl"/>.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public sealed class WorkflowOverviewTabItem : MonoBehaviour, IWorkflowOverviewTabItem, IPointerClickHandler
    {
        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The label used to display the title.")]
        ImmediateLocalizedTextBase _label = null!;

        internal event Action<bool>? SelectionChanged;

        public bool Selected => GetComponent<Toggle>().isOn;

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click only ever turns the tab on, never off, so clicking the selected tab keeps it
            // selected.
            GetComponent<Toggle>().isOn = true;
        }

        internal void SetGroup([NotNull] ToggleGroup toggleGroup)
        {
            var toggle = GetComponent<Toggle>();
            toggle.group = toggleGroup;
            // A tab starts on only if no toggle in the group is on yet: adding three tabs to an
            // empty group selects the first and leaves the other two off.
            toggle.isOn = !toggleGroup.AnyTogglesOn();
        }

        internal void SetTitle([NotNull] IImmediateTranslations title)
        {
            _label.ResetTranslations(title);
        }

        void Awake()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(HandleToggle);
        }

        void HandleToggle(bool isOn)
        {
            SelectionChanged?.Invoke(isOn);
        }
    }
}
