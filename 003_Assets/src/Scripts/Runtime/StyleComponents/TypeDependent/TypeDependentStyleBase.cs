/*
 * Picks a selectable style for an enum type from a collection of type-keyed settings and feeds it
 * to SelectableStyleBase for the color tint. It then hands the same style to the subclass's typed
 * OnApplyStyle. Each update compares the serialized type with the last value seen and raises
 * TypeChanged when they differ. That also happens on the first update if _type is not the enum's
 * default.
 */
using System;
using System.Collections.Generic;
using Zallabex.ALRAREL.StyleSettings;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleComponents
{
    internal abstract class TypeDependentStyleBase<TType, TStyles, TStyle>
        : SelectableStyleBase
            where TType : Enum
            where TStyles : StyleSettingsBase, ITypeDependentStylesSettings<TType, TStyle>
            where TStyle : SelectableStyleSettingsBase
    {
        private TType _currentType;

        // ReSharper disable UnassignedField.Local
        [SerializeField]
        private TType _type;

        [Required, SerializeField]
        private TStyles _styles;

        // ReSharper restore UnassignedField.Local

        internal event Action TypeChanged;

        internal TType Type
        {
            get => _type;
            // Setting Type only stores the value; the next OnUpdate notices the change.
            set => _type = value;
        }

        protected abstract void OnApplyStyle([NotNull] TStyle style);

        protected sealed override SelectableStyleSettingsBase GetSelectableStyle()
        {
            return GetTypeDependentStyle();
        }

        protected sealed override void OnApplyStyle()
        {
            base.OnApplyStyle();
            var style = GetTypeDependentStyle();
            if (style != null) OnApplyStyle(style);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (EqualityComparer<TType>.Default.Equals(_currentType, _type)) return;
            _currentType = _type;
            OnTypeChanged();
        }

        [CanBeNull]
        private TStyle GetTypeDependentStyle()
        {
            // Returns the settings for the current type when _styles is assigned, and null when it
            // is not.
            return !HasStyles() ? _styles.GetSettings(_type) : null;
        }

        private bool HasStyles()
        {
            return _styles is null;
        }

        private void OnTypeChanged()
        {
            TypeChanged?.Invoke();
        }
    }
}
