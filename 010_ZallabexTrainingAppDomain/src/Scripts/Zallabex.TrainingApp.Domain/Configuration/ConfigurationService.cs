/*
 * Enabling or disabling the Magnus table only raises ConfigChanged with true or false. The table
 * type is stored separately, and setting or reading it raises no event.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;
using System;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain
{
	public class ConfigurationService : IConfigurationService
	{
        /// <summary>
        /// This field is public, so code can change it directly without going through
        /// SetCurrentTableType.
        /// </summary>
        public CurrentTableType currentTable;

		public event Action<Boolean> ConfigChanged;

        public event Action ConfigSet;

        public void EnableMagnusTable()
        {
            ConfigChanged?.Invoke(true);
        }

        public void DisableMagnusTable()
        {
            ConfigChanged?.Invoke(false);
        }

        public void SetCurrentTableType(CurrentTableType currentTableType)
        {
            currentTable = currentTableType;
        }

        public CurrentTableType GetCurrentTableType()
        {
            return currentTable;
        }
    }
}
