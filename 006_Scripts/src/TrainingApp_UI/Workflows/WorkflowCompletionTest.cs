/*
 * Exposes itself through a static Instance and asks the injected completion service to load all
 * workflow completions on Awake.
 */
using UnityEngine;
using Zallabex.TrainingApp.Domain.Workflows;
using Zenject;


namespace Zallabex.TrainingApp.UI.Workflows
{
    public class WorkflowCompletionTest : MonoBehaviour
    {
        public static WorkflowCompletionTest Instance;

        [Inject]
        public IWorkflowCompletionService _WorkflowCompletion;
        /// <summary>
        /// The last instance to wake overwrites Instance.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            _WorkflowCompletion.LoadAllWorkflowCompletions();
        }
    }
}
