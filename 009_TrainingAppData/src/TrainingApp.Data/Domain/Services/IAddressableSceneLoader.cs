/*
 * Loads a scene by its address as an observable, with optional progress reporting. It can also
 * reload a given scene and announces the loaded scene through an event.
 */
namespace Zallabex.TrainingApp.Data
{
    using System;

    using JetBrains.Annotations;

    using UnityEngine.SceneManagement;

    using UniRx;

    public interface IAddressableSceneLoader
    {
        [NotNull]
        IObservable<Scene> LoadScene([NotNull] string sceneAddress, [CanBeNull] IProgress<float> progress = null);

        event Action<Scene> CurrentLoadedScene;

        void ReloadScene(Scene scene, IProgress<float> progress);
    }
}
