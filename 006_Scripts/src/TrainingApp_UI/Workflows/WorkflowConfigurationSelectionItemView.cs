/*
 * Turns a button click into a ConfigurationLaunched event with no arguments.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowConfigurationSelectionItemView : MonoBehaviour
    {
        [SerializeField]
        private Button _configurationButton;

        public event Action ConfigurationLaunched;

        private void Awake()
        {
            // Registered in Awake, so the button must be assigned in the inspector before the
            // object wakes.
            _configurationButton.onClick.AddListener(LaunchEntityWithConfiguration);
        }

        private void LaunchEntityWithConfiguration()
        {
            ConfigurationLaunched?.Invoke();
        }
    }

}
