/*
 * Builds the authors view for an overview block by asking the repository for a view in the
 * container, then adding one entry per author once that author's portrait has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Describes a workflow overview authors block.
	/// </summary>
	public sealed class WorkflowOverviewAuthorsBlock : IWorkflowOverviewBlock
	{
		[NotNull]
		[ItemNotNull]
		private readonly WorkflowAuthor[] _authors;

		public WorkflowOverviewAuthorsBlock([NotNull, ItemNotNull] IEnumerable<WorkflowAuthor> authors)
		{
			if (authors is null) throw new ArgumentNullException(nameof(authors));

			_authors = authors.ToArray();
		}

		/// <inheritdoc />
		public IObservable<Unit> BuildView(IWorkflowOverviewBlockViewRepository repository, Transform container)
		{
			var view = repository.GetAuthorsView(container);
			// The view is fetched immediately, but authors are added only on subscription. Concat
			// subscribes to the portraits one after another, so entries are added in array order.
			// AddAuthor runs once for each portrait the observable emits, and the result completes
			// after the last portrait stream does.
			return _authors.Select(author => author.Portrait.Do(portrait => view.AddAuthor(author.Name, author.Description, portrait)).Select(_ => Unit.Default)).Concat();
		}
	}
}
