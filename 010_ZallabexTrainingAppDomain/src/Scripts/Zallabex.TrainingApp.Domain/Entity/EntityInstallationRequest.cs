/*
 * Captures an entity to install together with the space it needs. That space is read once from the
 * entity's PackageSize at construction.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class EntityInstallationRequest
	{
		public EntityInstallationRequest([NotNull] IInstallableEntity entity)
		{
			Entity = entity;
			RequiredSpace = entity.PackageSize;
		}

		[NotNull]
		public IInstallableEntity Entity { get; }

		public int RequiredSpace { get; }
	}
}
