using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using System;
using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Describes a workflow overview page.
	/// </summary>
	public sealed class WorkflowOverviewPage
	{
		[NotNull]
		[ItemNotNull]
		private readonly IWorkflowOverviewBlock[] _blocks;

		/// <summary>
		/// Creates a new instance of <see cref="WorkflowOverviewPage" />.
		/// </summary>
		/// <param name="title">Workflow title.</param>
		/// <param name="blocks">Workflow overview blocks to display on this page.</param>
		/// <exception cref="ArgumentNullException">If either <paramref name="title" />, or <paramref name="blocks" /> is <c>null</c>.</exception>
		public WorkflowOverviewPage([NotNull] IImmediateTranslations title, [NotNull, ItemNotNull] IEnumerable<IWorkflowOverviewBlock> blocks)
		{
			// Blocks are checked before the title, so if both are null the blocks exception is
			// thrown.
			if (blocks is null) throw new ArgumentNullException(nameof(blocks));

			Title = title ?? throw new ArgumentNullException(nameof(title));
			// Copied to an array, so the page's blocks are fixed at construction. Null items are
			// not checked here.
			_blocks = blocks.ToArray();
		}

		/// <summary>
		/// Gets the blocks this workflow overview page displays.
		/// </summary>
		/// <value>Blocks this workflow overview page displays.</value>
		[NotNull]
		[ItemNotNull]
		public IEnumerable<IWorkflowOverviewBlock> Blocks => _blocks;

		/// <summary>
		/// Gets the title of this workflow overview.
		/// </summary>
		/// <value>Title of this workflow overview.</value>
		[NotNull]
		public IImmediateTranslations Title { get; }
	}
}
