using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Stores a training workflow.
	/// </summary>
	public sealed class Workflow : IContentEntity
	{
		/// <summary>
		/// Creates a new instance of <see cref="Workflow" />.
		/// </summary>
		/// <param name="description">Description of this workflow.</param>
		/// <param name="data">Associated content data.</param>
		/// <param name="key">Unique key of this workflow.</param>
		/// <param name="title">Title of this workflow.</param>
		/// <param name="thumbnail">Thumbnail image for this workflow.</param>
		/// <exception cref="ArgumentNullException">If either <paramref name="key" />, <paramref name="title" />, or <paramref name="thumbnail" /> or <paramref name="description" /> is <c>null</c>.</exception>
		public Workflow([NotNull] IContentData data, [NotNull] string key, string configuration, [NotNull] DeviceConfiguration deviceConfiguration, [NotNull] IImmediateTranslations title, [NotNull] IImmediateTranslations description, [NotNull] IObservable<Texture> thumbnail, BusinessUnit businessUnit, LicenseInformation licenseInformation)
		{
			// Only description, key, thumbnail and title are null-checked, in that order. Data,
			// configuration, device configuration, business unit and license information are
			// stored as given.
			CachedContentData = data;
			Description = description ?? throw new ArgumentNullException(nameof(description));
			Key = key ?? throw new ArgumentNullException(nameof(key));
			Configuration = configuration;
			DeviceConfiguration = deviceConfiguration;
			Thumbnail = thumbnail ?? throw new ArgumentNullException(nameof(thumbnail));
			Title = title ?? throw new ArgumentNullException(nameof(title));
			ContentBusinessCategory = businessUnit;
			LicenseInformation = licenseInformation;
		}

		/// <summary>
		/// This type always reports no AR support.
		/// </summary>
		public bool ARSupport => false;

		/// <inheritdoc />
		public IContentData CachedContentData { get; }
		/// <summary>
		/// Description of this workflow.
		/// </summary>
		/// <value>Description of this workflow.</value>
		[NotNull]
		public IImmediateTranslations Description { get; }
		/// <inheritdoc />
		[NotNull]
		public string Key { get; }
		/// <summary>
		/// Path
		/// </summary>
		public string Configuration { get; }

		public DeviceConfiguration DeviceConfiguration { get; }

		/// <summary>
		/// Thumbnail of this workflow.
		/// </summary>
		/// <value>Thumbnail of this workflow.</value>
		[NotNull]
		public IObservable<Texture> Thumbnail { get; }

		/// <inheritdoc />
		[NotNull]
		public IImmediateTranslations Title { get; }

		/// <summary>
		/// Exposes the businessUnit constructor argument under a different name.
		/// </summary>
		public BusinessUnit ContentBusinessCategory { get; }
		/// <summary>
		/// This is the only property that can be reassigned after construction. Every other one is
		/// fixed by the constructor.
		/// </summary>
		public LicenseInformation LicenseInformation { get; set; }
	}
}
