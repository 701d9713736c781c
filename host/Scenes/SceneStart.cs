// Stands in for the start-up calls the simulation scenes wired in the editor (a scene event, not in the code): raised
// in Start, once every object of the scene has woken up and been injected.
using System;
using UnityEngine;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal sealed class SceneStart : MonoBehaviour
    {
        internal event Action Started;

        private void Start() => Started?.Invoke();
    }
}
