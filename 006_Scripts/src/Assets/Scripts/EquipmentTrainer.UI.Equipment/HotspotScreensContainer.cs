using System.Linq;
using Zallabex.TrainingApp.Domain.Equipment;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// The system introduction's screen area: shows a module in the screen container whose key matches the module's
    /// (else in the first one); a selected hotspot's title and text show in the information box, whose screen button
    /// follows a navigation hotspot, and a back hotspot leads back, from screen to screen.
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

            _information.Navigate += key => _current?.ShowScreen(key);
        }

        private void HandleHotspotSelected([CanBeNull] SystemIntroductionHotspotBase hotspot)
        {
            _information.gameObject.SetActive(hotspot is SystemIntroductionInfoHotspotBase);

            if (hotspot is SystemIntroductionInfoHotspotBase) _information.LoadInformation(hotspot);
            else if (hotspot is SystemIntroductionBackHotspot back) _current?.ShowScreen(back.TargetKey);
        }

        [CanBeNull] private IHotspotScreenContainer _current;

        [NotNull] private IHotspotScreenContainer[] _containers = new IHotspotScreenContainer[0];

        [SerializeField] private ScrollBoxTextContentController _information;
    }
}
