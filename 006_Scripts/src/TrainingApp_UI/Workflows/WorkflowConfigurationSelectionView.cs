/*
 * Offers two configuration buttons. Pressing one writes a fixed table-type string into the
 * injected CurrentDeviceConfiguration and raises whenSelected. Whenever the view is enabled and
 * the configured tableType has a Length under 2, it raises TriggerSkipConfiguration instead of
 * waiting for a choice.
 */
using System;
using Zallabex.TrainingApp.Domain;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    public sealed class WorkflowConfigurationSelectionView : ViewBase, IDisposable, IWorkflowConfigurationSelectionView
    {
        [Inject]
        private CurrentDeviceConfiguration currentDeviceConfiguration;

        [SerializeField]
        private WorkflowConfigurationSelectionItemView[] workflowConfigurationSelectionItemViews;
        
        public event Action whenSelected;
        public event Action TriggerSkipConfiguration;
        
        protected override void OnAwake()
        {
            // The array must hold at least two items: index 0 and index 1 each map to one table
            // type, and Dispose detaches the same pair.
            workflowConfigurationSelectionItemViews[0].ConfigurationLaunched += SiemensConfigLaunch;
            workflowConfigurationSelectionItemViews[1].ConfigurationLaunched += MagnusConfigLaunch;
        }

      

        private void OnEnable()
        {
            CheckConfiguration();
        }

        public void Dispose()
        {
           workflowConfigurationSelectionItemViews[0].ConfigurationLaunched -= SiemensConfigLaunch;
            workflowConfigurationSelectionItemViews[1].ConfigurationLaunched -= MagnusConfigLaunch;
            
        }

        protected override void OnDestroy()
        {
            Dispose();

            base.OnDestroy();
        }

        private void SiemensConfigLaunch()
        {
            currentDeviceConfiguration.currentTableType = "siemens";
            whenSelected?.Invoke();
        }
        
        private void MagnusConfigLaunch()
        {
            currentDeviceConfiguration.currentTableType = "magnus";
            whenSelected?.Invoke();
        }
        
        /// <summary>
        /// Runs from OnEnable, so the skip event can fire each time the view is enabled, not only
        /// once; a listener attached after enabling misses that firing.
        /// </summary>
        private void CheckConfiguration()
        {
            if (currentDeviceConfiguration.tableType.Length < 2)
            {
                TriggerSkipConfiguration?.Invoke();
            }
        }
    }

}
