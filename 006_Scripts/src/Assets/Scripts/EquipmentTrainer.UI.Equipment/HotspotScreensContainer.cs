using System.Linq;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// The system introduction's screen area: shows a module in the screen container whose key matches the module's
    /// (else in the first one) and follows the module's navigation and back hotspots from screen to screen.
    /// </summary>
    public sealed class HotspotScreensContainer : ViewBase
    {
        internal void Show([NotNull] SystemIntroductionModule module)
        {
            _current = _containers.FirstOrDefault(c => c.MatchesKey(module.Key)) ?? _containers.First();

            foreach (var container in _containers.Where(c => c != _current)) container.Hide();

            _current.Show(module);
        }

        protected override void OnAwake()
        {
            _containers = GetComponentsInChildren<IHotspotScreenContainer>(true);

            foreach (var container in _containers) container.HotspotSelected += HandleHotspotSelected;
        }

        private void HandleHotspotSelected([CanBeNull] SystemIntroductionHotspotBase hotspot)
        {
            if (hotspot is SystemIntroductionNavigationHotspot forward) _current?.ShowScreen(forward.TargetKey);
            else if (hotspot is SystemIntroductionBackHotspot back) _current?.ShowScreen(back.TargetKey);
        }

        [CanBeNull] private IHotspotScreenContainer _current;

        [NotNull] private IHotspotScreenContainer[] _containers = new IHotspotScreenContainer[0];
    }
}
