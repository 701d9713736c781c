/*
 * Loads Addressable scenes additively as observables and swaps the active scene. LoadScene wraps a
 * coroutine that sets the injected scene context's container as parent for scene contexts, polls
 * the load handle for progress and emits the loaded Scene once. ReloadScene builds on LoadScene:
 * it unloads the active scene and loads another. When the new scene arrives, it records it, raises
 * CurrentLoadedScene and makes it active.
 */
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using Zenject;
using Zallabex.TrainingApp.Data;
using UnityEngine.Assertions;
using JetBrains.Annotations;
using SceneContext = Zenject.SceneContext;

namespace Zallabex.TrainingApp
{
    internal sealed class AddressableSceneLoader : IAddressableSceneLoader
    {
        [NotNull] private readonly DiContainer _container;
        private Scene _sceneAddress;

        public AddressableSceneLoader([NotNull] SceneContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }
            _container = context.Container;
        }

        public IObservable<Scene> LoadScene(string sceneAddress, IProgress<float> progress)
        {
            // A null progress is replaced by NoProgress.Instance, so the coroutine can report
            // without checks.
            return Observable.FromCoroutine<Scene>((observer) => LoadSceneCoroutine(
                sceneAddress,
                progress ?? NoProgress.Instance,
                observer));
        }

        [NotNull]
        private IEnumerator LoadSceneCoroutine([NotNull] string sceneAddress, [NotNull] IProgress<float> progress, [NotNull] IObserver<Scene> observer)
        {
            // This is a static setting, so it is assigned before the load starts for the new
            // scene's SceneContext to take this container as parent.
            SceneContext.ParentContainers = new[] { _container };
            
            // Additive load that activates on completion with priority 100; the address string is
            // wrapped in an AssetReference.
            AsyncOperationHandle<SceneInstance> operation = new AssetReference(sceneAddress).LoadSceneAsync(LoadSceneMode.Additive, true, 100);
            while (operation.IsDone==false)
            {
                progress.Report(operation.PercentComplete);
                yield return null;
            }
            
            observer.OnNext(operation.Result.Scene);
            observer.OnCompleted();
        }

        public event Action<Scene> CurrentLoadedScene;

        public void ReloadScene(Scene sceneAddress, IProgress<float> progress)
        {
            // The unload is not awaited and runs alongside the new load, which uses the given
            // scene's path as its address.
            SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().name).AsObservable().Subscribe();
            LoadScene(sceneAddress.path, progress).Subscribe(CompletedLoading);
        }

        private void CompletedLoading(Scene scene)
        {
            _sceneAddress = scene;
            CurrentLoadedScene?.Invoke(scene);
            SceneManager.SetActiveScene(_sceneAddress);
        }
    }
}
