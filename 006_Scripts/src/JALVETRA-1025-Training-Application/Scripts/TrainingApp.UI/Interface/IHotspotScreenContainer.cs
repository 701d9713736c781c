/*
 * Container for introduction hotspot screens. Show receives the screens, ShowScreen and MatchesKey
 * work by string key, and HotspotSelected reports the chosen hotspot. Keys and the screen
 * collection must not be null.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    internal interface IHotspotScreenContainer
    {
        event Action<SystemIntroductionHotspotBase> HotspotSelected;
        void Hide();
        bool MatchesKey([NotNull] string key);
        void Show([NotNull] IEnumerable<SystemIntroductionScreen> screens);
        void ShowScreen([NotNull] string key);
    }
}
