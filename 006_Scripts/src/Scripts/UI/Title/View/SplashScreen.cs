/*
 * A view with no behaviour beyond ViewBase's fading and auto-hide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zallabex.TrainingApp.UI
{
    internal sealed class SplashScreen : ViewBase
    {
        protected override void OnAwake() { }
    }
}
