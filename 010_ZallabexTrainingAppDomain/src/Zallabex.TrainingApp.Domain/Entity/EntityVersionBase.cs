/*
 * Base for a content entity's version record. It holds the entity, its version, the app version,
 * the package size and a force-update flag.
 */
using JetBrains.Annotations;
using System;

namespace Zallabex.TrainingApp.Domain
{
	public abstract class EntityVersionBase<TEntity> where TEntity : class, IContentEntity
	{
		/// <summary>
		/// Null checks run in the order appVersion, entity, version, so if several arguments are
		/// null the exception names appVersion.
		/// </summary>
		protected EntityVersionBase([NotNull] TEntity entity, [NotNull] Version version, [NotNull] Version appVersion, int packageSize, bool forceUpdate)
		{
			AppVersion = appVersion ?? throw new ArgumentNullException(nameof(appVersion));
			Entity = entity ?? throw new ArgumentNullException(nameof(entity));
			Version = version ?? throw new ArgumentNullException(nameof(version));
			PackageSize = packageSize;
			ForceUpdate = forceUpdate;
		}

		[NotNull]
		public Version AppVersion { get; }

		[NotNull]
		public TEntity Entity { get; }

		public int PackageSize { get; }

		[NotNull]
		public Version Version { get; }

		[NotNull]
		public bool ForceUpdate { get; }
	}
}
