/*
 * Shows or hides child panels according to the configuration of the current installable workflow,
 * which is read from an injected provider. Each inspector mapping pairs one panel with a set of
 * keys. A panel is shown when any of its keys is contained in the workflow's configuration and
 * hidden otherwise. Awake relies on Initialize having already stored the workflow, otherwise only
 * the first panel is shown.
 */
namespace Zallabex.TrainingApp.UI.Workflows
{
    using System;
    using System.Linq;
    using JetBrains.Annotations;
    using Zallabex.TrainingApp.Domain;
    using Zallabex.TrainingApp.Domain.Workflows;
    using Sirenix.OdinInspector;
    using UnityEngine;
    using ModestTree;
    using Zenject;

    public class WorkflowTypeSelectionView : MonoBehaviour
    {
        [CanBeNull]
        private InstallableWorkflow _workflow;

        [Inject]
        public void Initialize([NotNull] ICurrentEntityProvider<InstallableWorkflow>
                                   workflowProvider)
        {
            _workflow = workflowProvider.Current;
        }

        private void Awake()
        {
            Assert.That(_mappings.Count() > 0,
                "You must add atleast one key and panel mapping");
            // The first panel is shown up front so that something is visible when there is no
            // workflow or configuration; the loop below may still hide it.
            _mappings[0].Panel.SetActive(true);
            if (_workflow == null || _workflow.Entity.Configuration == null)
            {
                return;
            }

            for (int i = 0; i < _mappings.Length; i++)
            {
                // The configuration's Contains serves as the predicate: keys {"basic","advanced"}
                // checked against a configuration containing "advanced" show the panel. A mapping
                // with no keys is hidden on this path.
                if (_mappings[i].Key.Any(_workflow.Entity.Configuration.Contains))
                {
                    _mappings[i].Panel.SetActive(true);
                }
                else
                {
                    _mappings[i].Panel.SetActive(false);
                }
            }
        }

        [Required]
        [SerializeField]
        [Tooltip("The collection of mappings between keys and Panals.")]
        private Mapping[] _mappings = new Mapping[0];

        [Serializable]
        private sealed class Mapping
        {
            [Required]
#pragma warning disable 649
            [SerializeField]
            [ChildGameObjectsOnly]
            [Tooltip("The mapped Panal.")]
            private GameObject _panel;
#pragma warning restore 649
            [Required]
#pragma warning disable 649
            [SerializeField]
            [Tooltip("The matching keys of the Panal.")]
            private string[] _key = new string[0];
#pragma warning restore 649

            [NotNull]
            internal GameObject Panel
            {
                get { return _panel; }
            }

            [ItemNotNull]
            [NotNull]
            internal string[] Key
            {
                get { return _key; }
            }
        }
    }
}
