using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Describes a workflow author.
	/// </summary>
	public sealed class WorkflowAuthor
	{
		/// <summary>
		/// Creates a new instance of <see cref="WorkflowAuthor" />.
		/// </summary>
		/// <param name="name">Name of the author.</param>
		/// <param name="description">Description of the author.</param>
		/// <param name="portrait">Portrait of the author.</param>
		/// <exception cref="ArgumentNullException">If either <paramref name="name" />, <paramref name="description" />, or <paramref name="portrait" /> is <c>null</c>.</exception>
		public WorkflowAuthor([NotNull] IImmediateTranslations name, [NotNull] IImmediateTranslations description, [NotNull] IObservable<Sprite> portrait)
		{
			// The checks run in this order: description, then name, then portrait. That order
			// decides which argument is reported when several are null.
			Description = description ?? throw  new ArgumentNullException(nameof(description));
			Name = name ?? throw new ArgumentNullException(nameof(name));
			// The portrait is an observable. The overview authors block adds an author only when
			// this emits a sprite.
			Portrait = portrait ?? throw new ArgumentNullException(nameof(portrait));
		}

		/// <summary>
		/// Gets the author's description.
		/// </summary>
		/// <value>Author's description.</value>
		[NotNull]
		public IImmediateTranslations Description { get; }

		/// <summary>
		/// Gets the author's name.
		/// </summary>
		/// <value>Author's name.</value>
		[NotNull]
		public IImmediateTranslations Name { get; }

		/// <summary>
		/// Gets the author's portrait.
		/// </summary>
		/// <value>Author's portrait.</value>
		[NotNull]
		public IObservable<Sprite> Portrait { get; }
	}
}
