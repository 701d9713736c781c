/*
 * Looks up workflow layouts by key in a dictionary supplied at construction.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
	internal sealed class KeyedWorkflowLayoutRepository : IWorkflowLayoutRepository
	{
		[NotNull]
		private readonly IDictionary<string, IWorkflowLayout> _layouts;

		internal KeyedWorkflowLayoutRepository([NotNull] IDictionary<string, IWorkflowLayout> layouts)
		{
			_layouts = layouts ?? throw new ArgumentNullException(nameof(layouts));
		}

		public IWorkflowLayout SelectLayout(string layoutKey)
		{
			// An unknown key yields null instead of throwing, which leaves the fallback choice to
			// a wrapper such as FallbackWorkflowLayoutRepository.
			return _layouts.TryGetValue(layoutKey, out var layout)
				? layout
				: null;
		}
	}
}
