using System;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Describes a workflow overview image block.
	/// </summary>
	public sealed class WorkflowOverviewImageBlock : IWorkflowOverviewBlock
	{
		[NotNull]
		private readonly IObservable<Sprite> _image;

		/// <summary>
		/// Creates a new instance of <see cref="WorkflowOverviewImageBlock" />.
		/// </summary>
		/// <param name="image">Image this asset displays.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="image" /> is <c>null</c>.</exception>
		public WorkflowOverviewImageBlock([NotNull] IObservable<Sprite> image)
		{
			_image = image ?? throw new ArgumentNullException(nameof(image));
		}

		/// <inheritdoc />
		public IObservable<Unit> BuildView(IWorkflowOverviewBlockViewRepository repository, Transform container)
		{
			var view = repository.GetImageView(container);
			// The view is fetched as soon as this is called, but no image is set until the
			// returned observable is subscribed. Each emitted sprite triggers SetImage.
			return _image.Do(view.SetImage).Select(_ => Unit.Default);
		}
	}
}
