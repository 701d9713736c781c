using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller.TouchDisplay;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation.Display
{
    /// <summary>
    ///     A page of a device display, shown and hidden by its <see cref="PageNavigation"/>.
    /// </summary>
    public sealed class Page : MonoBehaviour, IPage
    {
        /// <summary>An overlay page is left when another page opens.</summary>
        [SerializeField, Tooltip("An overlay page is left when another page opens.")]
        private bool _isOverlay;

        public bool IsOverlay => _isOverlay;

        public void SetActive(bool active) => gameObject.SetActive(active);

        /// <summary>Whether the page runs the automated sequence of the given system position.</summary>
        public bool MatchesPosition(BiplaneSystemPosition position)
            => TryGetComponent<AutomatedSequenceScreen>(out var screen) && screen.TargetSequence == position;

        /// <summary>Opens this page in the navigation it belongs to.</summary>
        public void Open() => GetComponentInParent<IPageNavigation>(true).OpenPage(this);
    }
}
