using System;
using JetBrains.Annotations;
using Zallabex.Common.Localization;
using UnityEngine;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Describes a workflow overview text block whose text is loaded asynchronously.
	/// </summary>
	public sealed class WorkflowOverviewTextAssetBlock : IWorkflowOverviewBlock
	{
		[NotNull]
		private readonly IObservable<IImmediateTranslations> _text;

		/// <summary>
		/// Creates a new instance of <see cref="WorkflowOverviewTextAssetBlock" />.
		/// </summary>
		/// <param name="text">Text of the block.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="text" /> is <c>null</c>.</exception>
		public WorkflowOverviewTextAssetBlock([NotNull] IObservable<IImmediateTranslations> text)
		{
			_text = text ?? throw new ArgumentNullException(nameof(text));
		}

		/// <inheritdoc />
		public IObservable<Unit> BuildView(IWorkflowOverviewBlockViewRepository repository, Transform container)
		{
			var view = repository.GetTextView(container);

			// Switching to the main thread before Do means SetText runs on Unity's main thread
			// even if the text loads elsewhere. Swapping the two calls would break this.
			return _text.ObserveOnMainThread().Do(view.SetText).Select(_ => Unit.Default);
		}
	}
}
