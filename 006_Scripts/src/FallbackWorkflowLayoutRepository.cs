/*
 * Wraps another layout repository and substitutes a fixed fallback layout whenever the inner one
 * returns null for a key, so SelectLayout never returns null.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Workflows
{
	internal sealed class FallbackWorkflowLayoutRepository : IWorkflowLayoutRepository
	{
		[NotNull]
		private readonly IWorkflowLayout _fallback;
		
		[NotNull]
		private readonly IWorkflowLayoutRepository _layouts;

		internal FallbackWorkflowLayoutRepository([NotNull] IWorkflowLayoutRepository layouts, [NotNull] IWorkflowLayout fallback)
		{
			_layouts = layouts ?? throw new ArgumentNullException(nameof(layouts));
			_fallback = fallback ?? throw new ArgumentNullException(nameof(fallback));
		}

		[NotNull]
		public IWorkflowLayout SelectLayout(string layoutKey)
		{
			// KeyedWorkflowLayoutRepository, for instance, returns null for an unknown key, which
			// becomes the fallback here.
			return _layouts.SelectLayout(layoutKey) ?? _fallback;
		}
	}
}
