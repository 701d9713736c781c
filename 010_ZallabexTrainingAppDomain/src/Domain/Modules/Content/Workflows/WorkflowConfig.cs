/*
 * When enabled, copies the table types of the current workflow's device configuration into the
 * injected shared CurrentDeviceConfiguration and picks the current table type, logging the count
 * and each entry. With more than one table type, a fixed literal is chosen as current; with
 * exactly one, that entry is chosen. When the workflow has no device configuration or no table
 * types, a single "Default" entry is used.
 */
using Zenject;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    public class WorkflowConfig: MonoBehaviour
    {
		[Inject]
		private readonly ICurrentEntityProvider<InstallableWorkflow> _workflowProvider;

		[Inject]
		CurrentDeviceConfiguration currentDeviceConfiguration;
		private void OnEnable()
        {
			var currentWorkflow = _workflowProvider.Current;
			// Both checks are needed because either the configuration or its tableType array may
			// be null; either case falls through to the "Default" branch.
			if (currentWorkflow.Entity.DeviceConfiguration != null && currentWorkflow.Entity.DeviceConfiguration.tableType != null)
			{
				int length = currentWorkflow.Entity.DeviceConfiguration.tableType.Length;
				Debug.Log("Total table count of " + currentWorkflow.Entity.Key + " is " + length);
				currentDeviceConfiguration.tableType = currentWorkflow.Entity.DeviceConfiguration.tableType;
				// The same array instance is assigned, not a copy, so the check reads the
				// workflow's own array.
				if (currentDeviceConfiguration.tableType.Length > 1)
				{
					currentDeviceConfiguration.currentTableType = "siemens";
				}
				else 
				{ 
					currentDeviceConfiguration.currentTableType = currentDeviceConfiguration.tableType[0]; 
				}

				foreach (string tableType in currentWorkflow.Entity.DeviceConfiguration.tableType)
				{
					Debug.Log("And the table is  " + tableType);
				}
            }
			else
			{
				currentDeviceConfiguration.tableType = new string[] { "Default" };
				currentDeviceConfiguration.currentTableType = "Default";
			}
		}
	}
}
