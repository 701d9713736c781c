/*
 * Static asset lookup helpers that return fixed empty results whatever the type or argument: an
 * empty sequence, an empty string, or the type's default.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.Common
{
    public static class AssetTools
    {
        [NotNull]
        public static IEnumerable<T> EnumerateAssets<T>()
            where T : UnityEngine.Object
        {
            return Array.Empty<T>();
        }

        [NotNull]
        public static string GetAssetPath([NotNull] ScriptableObject asset)
        {
            return string.Empty;
        }

        /// <summary>
        /// Returns default, which is null for any UnityEngine.Object type, so a caller's Reset
        /// leaves its field null.
        /// </summary>
        [CanBeNull]
        public static T GetSingleAsset<T>()
            where T : UnityEngine.Object
        {
            return default(T);
        }
    }
}
