/*
 * Base of the style settings assets. It holds the Fundamentals reference that subclasses use to
 * reach Colors and Typography. StyleUpdated is raised from OnValidate, which Unity calls when the
 * asset is loaded or edited in the inspector. Reset fills _fundamentals with the asset returned by
 * AssetTools.GetSingleAsset when the asset is created or reset.
 */
using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    public abstract class StyleSettingsBase : ScriptableObject, IStyle
    {
        [SerializeField, Required, Tooltip("Fundamentals asset providing core style settings.")]
        private Fundamentals _fundamentals;

        public event Action StyleUpdated;

        public IFundamentals Fundamentals
        {
            get { return _fundamentals; }
        }

        [NotNull]
        protected IColors Colors
        {
            // Reads through Fundamentals, so with _fundamentals unassigned this throws
            // NullReferenceException instead of returning null.
            get { return Fundamentals.Colors; }
        }

        [NotNull]
        protected ITypography Typography
        {
            get { return Fundamentals.Typography; }
        }

        private void Awake()
        {
        }

        private void OnStyleUpdated()
        {
            StyleUpdated?.Invoke();
        }

        private void OnValidate()
        {
            // Every validation notifies subscribers, even when no value has changed.
            OnStyleUpdated();
        }

        private void Reset()
        {
            _fundamentals = Zallabex.Common.AssetTools.GetSingleAsset<Fundamentals>();
        }
    }
}
