/*
 * Base for the child part of an input field that stores and shows its value. Subclasses implement
 * reading and writing the text and call OnValueChanged to raise ValueChanged. Awake runs their
 * OnWire setup.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    /// <summary> The part of an input field that holds and shows its value. </summary>
    internal abstract class InputFieldValueBase : MonoBehaviour
    {
        internal event Action<string> ValueChanged;

        [CanBeNull]
        internal string Text
        {
            get => GetText();
            set => SetText(value);
        }

        protected abstract string GetText();

        protected abstract bool HasValue();

        protected abstract void SetText([CanBeNull] string value);

        protected virtual void OnWire()
        {
        }

        protected void OnValueChanged([CanBeNull] string value)
        {
            ValueChanged?.Invoke(value);
        }

        private void Awake()
        {
            OnWire();
        }
    }

    internal abstract class InputFieldValueBase<T> : InputFieldValueBase
        where T : Component
    {
        /// <summary>
        /// Looks the component up on every access instead of caching it.
        /// </summary>
        [NotNull]
        protected T Field => GetComponent<T>();
    }
}
