/*
 * Builds the relative folder of an installed entity from a fixed folder, the entity's key and its
 * installed version; subclasses only choose the folder.
 */
using System;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.Data
{
    /// <summary>
    /// Resolves the local folder of an installed entity: '&lt;folder&gt;/&lt;key&gt;/&lt;installed version&gt;'.
    /// </summary>
    public abstract class InstallableEntityPathResolverBase<T> : IEntityPathResolver<T>
        where T : IInstallableEntity
    {
        [NotNull] private readonly string _folder;

        protected InstallableEntityPathResolverBase([NotNull] string folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        /// <summary>
        /// With folder 'products', key 'a' and an installed version that prints as 1.2, the result
        /// is 'products/a/1.2'; a null installed version leaves the last segment empty.
        /// </summary>
        public string ResolveRelativePath(T entity) => $"{_folder}/{entity.Key}/{entity.InstalledVersion}";
    }
}
