using System;
using JetBrains.Annotations;
using Zallabex.Common.Localization;
using UnityEngine;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Describes a workflow overview text block.
	/// </summary>
	public sealed class WorkflowOverviewTextBlock : IWorkflowOverviewBlock
	{
		[NotNull]
		private readonly IImmediateTranslations _text;

		/// <summary>
		/// Creates a new instance of <see cref="WorkflowOverviewTextBlock" />.
		/// </summary>
		/// <param name="text">Text of the block.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="text" /> is <c>null</c>.</exception>
		public WorkflowOverviewTextBlock([NotNull] IImmediateTranslations text)
		{
			_text = text ?? throw new ArgumentNullException(nameof(text));
		}

		/// <inheritdoc />
		public IObservable<Unit> BuildView(IWorkflowOverviewBlockViewRepository repository, Transform container)
		{
			var view = repository.GetTextView(container);
			// The text is set synchronously. Returning an observable that completes at once lets
			// callers that chain blocks move on immediately.
			view.SetText(_text);
			return Observable.Empty<Unit>();
		}
	}
}
