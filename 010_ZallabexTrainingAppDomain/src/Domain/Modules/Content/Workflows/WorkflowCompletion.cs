using JetBrains.Annotations;
using System.Collections.Generic;
using System;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Contains states for all workflow phases.
	/// </summary>
	public class WorkflowCompletion
	{
		/// <summary>
		/// Creates a new instance of <see cref="WorkflowCompletion"/>.
		/// </summary>
		/// <param name="key">Key of the workflow.</param>
		/// <param name="phaseKeys">Phase keys to use.</param>
		/// <param name="phaseCompletionStates">Completion states to use. Indices are directly connected to <paramref name="phaseKeys"/>.</param>
		public WorkflowCompletion([NotNull] string key, [NotNull] string[] phaseKeys, [NotNull] bool[] phaseCompletionStates)
		{
			Key = key ?? throw new System.ArgumentNullException(nameof(key));

			PhaseCompletionStates = new Dictionary<string, bool>();

			// The two arrays are matched by index. Fewer states than keys throws
			// IndexOutOfRangeException, and extra states are ignored. A duplicate key throws
			// ArgumentException.
			for (int i = 0; i < phaseKeys.Length; i++)
			{
				PhaseCompletionStates.Add(phaseKeys[i], phaseCompletionStates[i]);
			}
		}

		/// <summary>
		/// Key of the workflow this completion object belongs to.
		/// </summary>
		[NotNull]
		public string Key { get; set; }

		/// <summary>
		/// Dictionary of phase keys mapping to a bool that determines their completion state.
		/// </summary>
		[NotNull]
		public Dictionary<string, bool> PhaseCompletionStates { get; }
	}
}
