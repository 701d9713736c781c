/*
 * A legal page's tab header is bound to the Toggle on the same GameObject. SetHeader stores the
 * page key, sets the label and shows the header. Awake listens to the toggle so that switching it
 * on raises Selected with the stored key.
 */
#nullable enable
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Legal
{
    /// <summary>
    /// The tab header of a legal page; selecting it raises <see cref="Selected"/> with the page's key.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public sealed class PageTabHeaderEntry : MonoBehaviour
    {
        [Required, ChildGameObjectsOnly, SerializeField, Tooltip("The label showing the page title.")]
        internal ImmediateLocalizedTextBase _label = null!;

        /// <summary>
        /// Empty until SetHeader runs, so a selection before that raises Selected with an empty
        /// key.
        /// </summary>
        private string _key = string.Empty;

        internal event Action<string>? Selected;

        internal bool IsOn
        {
            get => GetComponent<Toggle>().isOn;
            // Setting true while the toggle is off goes through onValueChanged, so Selected is
            // raised just as for a click.
            set => GetComponent<Toggle>().isOn = value;
        }

        internal void SetHeader([NotNull] string key, [NotNull] IImmediateTranslations header)
        {
            _key = key;
            _label.ResetTranslations(header);
            gameObject.SetActive(true);
        }

        private void Awake()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(isOn =>
            {
                // Switching off raises nothing; only the toggle turned on reports its key.
                if (isOn)
                {
                    Selected?.Invoke(_key);
                }
            });
        }
    }
}
