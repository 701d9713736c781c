/*
 * Opens a chosen page when the sibling virtual button is pressed. It also gives the editor
 * dropdown the pages under the nearest parent PageNavigation.
 */
using System.Collections.Generic;
using Zallabex.Common;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Simulation.Display
{
    /// <summary>
    ///     Provides the functionality to open a target page using <see cref="Simulation.Input.VirtualButton"/>.
    /// </summary>
    [RequireComponent(typeof(Input.VirtualButton))]
    public sealed class PageNavigator : MonoBehaviour
    {
        /// <summary>Target page to navigate to.</summary>
        [FormerlySerializedAs("_targetDisplay")]
        [FormerlySerializedAs("targetScreen")]
        [Required, SerializeField, Tooltip("Target page to navigate to.")] 
        [ValueDropdown(nameof(EnumeratePages), ExpandAllMenuItems = true)]
        private Page _targetPage;

        /// <inheritdoc cref="MonoBehaviour.Awake"/>
        private void Awake()
        {
            // Pressed is subscribed once in Awake, but the lambda reads _targetPage at press time,
            // so a later change to the field is picked up.
            GetComponent<Input.VirtualButton>()
               .Pressed += () => _targetPage.Open();
        }

        [NotNull, UsedInAttribute]
        private IEnumerable<Page> EnumeratePages()
        {
            var navigation = GetComponentInParent<PageNavigation>();

            // Without a parent PageNavigation the dropdown shows an empty list instead of failing.
            return navigation != null ? navigation.EnumeratePages() : new Page[0];
        }
    }
}
