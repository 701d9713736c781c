/*
 * Picks from same-key copies: Remote is the first copy not installed, and Local is the first
 * installed copy. Master is Remote, or otherwise the first item. An empty collection makes First
 * throw.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace Zallabex.TrainingApp.Domain
{
	public sealed class EntityVariants<TEntity> where TEntity : class, IInstallableEntity
	{
		public EntityVariants([NotNull, ItemNotNull] IReadOnlyCollection<TEntity> entities)
		{
			Remote = entities.FirstOrDefault(p => p.InstalledVersion == null);
			Local = entities.FirstOrDefault(p => p.InstalledVersion != null);
			Master = Remote ?? entities.First();
		}

		[CanBeNull]
		public TEntity Local { get; }

		[NotNull]
		public TEntity Master { get; }

		public TEntity Remote { get; }
	}
}
