/*
 * Unity view for workflow phases that ties its presenter's lifecycle to the component's: the
 * injected presenter is initialized on awake and disposed on destroy. It supplies layout lookups
 * from serialized mappings, each mapping one or more string keys to a child layout, plus a
 * fallback layout. On enable it shows a tutorial canvas unless a stored preference turns it off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    [ExcludeFromCoverage("Requires Unity run time; cannot be unit tested")]
    internal sealed class WorkflowPhaseView : ViewBase, IDisposable, IWorkflowLayoutMappingsProvider
    {
        [Inject]
        private WorkflowPhasePresenter _presenter = null;

        [SerializeField, TooltipAttribute("The collection of mappings between layout keys and layouts."), Required]
        private Mapping[] _mappings = new Mapping[0];

        [SerializeField, ChildGameObjectsOnly, Required]
        private WorkflowLayoutView _fallback = null;

        [SerializeField,Required]
        private GameObject TestRuleandPanZoomTutorialCanvas = default;

        /// <inheritdoc />
        IWorkflowLayout IWorkflowLayoutMappingsProvider.Fallback => _fallback;

        /// <inheritdoc />
        IDictionary<string, IWorkflowLayout> IWorkflowLayoutMappingsProvider.LayoutMappings => _mappings.SelectMany(m => m.Keys, (m, k) => new { Key = k, m.Layout }).ToDictionary(entry => entry.Key, entry => entry.Layout);

        /// <inheritdoc />
        public void Dispose() => _presenter.Dispose();

        public void OnEnable()
        {
            // PlayerPrefs.GetInt returns 0 when the "DoNotShow" key was never saved, so the
            // tutorial canvas is shown until a nonzero value is stored.
            if (!Convert.ToBoolean(PlayerPrefs.GetInt("DoNotShow")))
            {
                EnableTestRulePanZoomTutorialCamvas();
            }
        }
        public void EnableTestRulePanZoomTutorialCamvas()
        {
            TestRuleandPanZoomTutorialCanvas.SetActive(true);
        }
        /// <inheritdoc />
        protected override void OnAwake() => _presenter.Initialize();

        /// <inheritdoc />
        protected override void OnDestroy()
        {
            Dispose();
            base.OnDestroy();
        }

        /// <summary>
        /// Serialized entry pairing a set of keys with one layout. The layout mappings flatten
        /// every key of every entry into one dictionary, rebuilt on each access, so the same key in
        /// two entries makes ToDictionary throw.
        /// </summary>
        [Serializable]
        private sealed class Mapping
        {
            [JetBrains.Annotations.NotNull, ItemNotNull]
            internal System.Collections.Generic.IEnumerable<string> Keys => _keys;

            [JetBrains.Annotations.NotNull]
            internal IWorkflowLayout Layout => _layout;

            [SerializeField, TooltipAttribute("The matching keys of the layout."), Required]
            private string[] _keys = new string[0];

            [SerializeField, TooltipAttribute("The mapped layout."), ChildGameObjectsOnly, Required]
            private WorkflowLayoutView _layout = null;
        }
    }

}
