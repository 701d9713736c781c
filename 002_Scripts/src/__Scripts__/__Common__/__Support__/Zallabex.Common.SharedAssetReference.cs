/*
 * Shares one ScriptableObject per key among all references of type T. The first reference to
 * resolve a key registers its own serialized asset as the master in a static table, and later
 * references with that key get that master instead. The owning component must forward OnValidate,
 * Reset and OnDestroy to keep the key current and to unregister the master.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common
{
    [Serializable]
    public abstract class SharedAssetReference<T>
        where T : ScriptableObject
    {
        /// <summary>
        /// Static fields are separate for each closed generic type, so each T has its own key
        /// table.
        /// </summary>
        private static readonly Dictionary<string, T> Instances = new Dictionary<string, T>();

        [NotNull]
        public T Asset => _instance == null ? Initialize() : _instance;

        [Required]
        [SerializeField]
        [Tooltip("Reference to shared asset.")]
        private T _asset;

        [Required]
        [SerializeField]
        [Tooltip("Key used to identify different instances of the same asset when using asset bundles.")]
        private string _key;

        private T _instance;

        //========================================================================

        [NotNull]
        private T Initialize()
        {
            if (_instance != null || Instances.TryGetValue(_key, out _instance))
                return _instance;

            Debug.Log($"Registering a new master for '{_key}'.");
            var instance = _instance = _asset;
            Instances[_key] = instance;
            return instance;
        }

        // Unity sends these messages to components only: the component holding the reference forwards its own.
        public void OnDestroy()
        {
            // Only the master's own reference removes the entry, so other references leave it
            // registered.
            if (_instance != _asset || !Instances.Remove(_key)) return;

            Debug.Log($"Unregistering master for '{_key}'.");
        }

        public void OnValidate()
        {
            // The key is recomputed from the asset path only while editing outside play mode.
            if (Application.isEditor && !Application.isPlaying)
                UpdateKey();

            Initialize();
        }

        public void Reset()
        {
            UpdateKey();
        }

        //------------------------------------------------------------------------

        private void UpdateKey()
        {
            _key = AssetTools.GetAssetPath(_asset);
        }
    }
}
