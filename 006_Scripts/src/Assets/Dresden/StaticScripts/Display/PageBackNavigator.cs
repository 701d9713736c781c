using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Display
{
    /// <summary>
    ///     Provides the possibility to navigate backwards to <i>previous</i> page (hides current behind it) using <see
    ///     cref="Simulation.Input.VirtualButton"/>.
    /// </summary>
    [RequireComponent(typeof(Input.VirtualButton))]
    public sealed class PageBackNavigator : MonoBehaviour
    {
        private void Awake()
        {
            // The navigation is resolved once here and captured by the handler, so every later
            // press closes pages on this one.
            var manager = GetComponentInParent<IPageNavigation>();

            GetComponent<Input.VirtualButton>()
               .Pressed += () => manager.CloseCurrentPage();
        }
    }
}
