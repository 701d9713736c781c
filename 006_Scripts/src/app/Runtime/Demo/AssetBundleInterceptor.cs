/*
 * Routes Addressables resource ids through an asset repository, so that remote asset bundles can
 * load from local absolute paths. Constructing the interceptor installs its method as the global
 * Addressables id transform, and disposing it clears that hook. A later instance replaces an
 * earlier one's hook, and disposing either instance clears it.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.ResourceLocations;

namespace Zallabex.TrainingApp
{
    public sealed class AssetBundleInterceptor : IDisposable
    {
        [NotNull]
        private readonly Domain.IAssetRepository _assetRepository;

        public AssetBundleInterceptor([NotNull] Domain.IAssetRepository assetRepository)
        {
            _assetRepository = assetRepository ?? throw new ArgumentNullException(nameof(assetRepository));
            
            // Assignment replaces any transform already installed. From here on, every location
            // Addressables resolves passes through InterceptAssetBundles.
            Addressables.InternalIdTransformFunc = InterceptAssetBundles;
        }

        public void Dispose()
        {
            // Sets the hook to null rather than restoring a previous one, so ids are used
            // untransformed afterwards.
            Addressables.InternalIdTransformFunc = null;
        }

        [CanBeNull]
        private string InterceptAssetBundles([NotNull] IResourceLocation location)
        {
            Debug.Log($"Resolving '{location.InternalId}'...");
            
            // Search only urls, which are resolved by ABs
            if (!location.InternalId.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                && !location.InternalId.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // Ids without an http or https scheme, such as local asset paths, pass through
                // unchanged.
                return location.InternalId;
            }
            
            Debug.Log($"Resolving asset bundle '{location.InternalId}' ('{location.PrimaryKey}')...");

            // The bundle is looked up by PrimaryKey, not by the URL. A null result keeps the
            // remote InternalId.
            string path = _assetRepository.GetAbsoluteAssetPath(location.PrimaryKey);
            if (path == null)
            {
                Debug.LogWarning($"Unable to resolve asset bundle '{location.PrimaryKey}', using '{location.InternalId}'.");
                return location.InternalId;
            }
            
            Debug.Log($"Resolved asset bundle '{location.PrimaryKey}' to '{path}'.");
            return path;
        }
    }
}
