// Stand-in for Addressables (UnityEngine.AddressableAssets, UnityEngine.ResourceManagement; Unity package): an
// address is its own location (the key and internal id; InternalIdTransformFunc may rewrite the id), and a scene
// address loads through SceneManager, so the scene builders the host registers build it (a "….unity" path names
// the scene by its file name). A handle is done when the scene manager has loaded the scene.
using System;
using UnityEngine.ResourceManagement;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        internal static readonly ResourceManager ResourceManager = new ResourceManager();

        public static Func<IResourceLocation, string> InternalIdTransformFunc
        {
            get => ResourceManager.InternalIdTransformFunc;
            set => ResourceManager.InternalIdTransformFunc = value;
        }

        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single,
            bool activateOnLoad = true, int priority = 100)
        {
            var location = new ResourceLocationBase(key?.ToString(), key?.ToString());
            // activateOnLoad is ignored here, so the scene is always activated once loaded, unlike
            // Addressables, where false leaves it loaded but inactive until
            // SceneInstance.ActivateAsync.
            var operation = SceneManager.LoadSceneAsync(ResourceManager.TransformInternalId(location), loadMode);
            var load = new SceneLoadOperation(operation);
            if (operation != null)
            {
                operation.priority = priority;
                // the scene manager adds the loaded scene last and completes its operation right after building it
                operation.completed += _ => load.Finish(new SceneInstance(SceneManager.GetSceneAt(SceneManager.sceneCount - 1)));
            }
            return new AsyncOperationHandle<SceneInstance>(load);
        }

        private sealed class SceneLoadOperation : AsyncOperationBase<SceneInstance>
        {
            private readonly AsyncOperation m_Operation;

            public SceneLoadOperation(AsyncOperation operation)
            {
                m_Operation = operation;
                if (operation == null) Status = AsyncOperationStatus.Failed;
            }

            public override float PercentComplete => m_Operation?.progress ?? 1f;

            public void Finish(SceneInstance scene)
            {
                Result = scene;
                Status = scene.Scene.IsValid() ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            }
        }
    }

    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string m_AssetGUID = "";

        public AssetReference() { }

        public AssetReference(string guid) { m_AssetGUID = guid; }

        public virtual object RuntimeKey => m_AssetGUID;

        public virtual AsyncOperationHandle<SceneInstance> LoadSceneAsync(LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true,
            int priority = 100) =>
            Addressables.LoadSceneAsync(RuntimeKey, loadMode, activateOnLoad, priority);

        public virtual bool ValidateAsset(Object obj) => true;
        public virtual bool ValidateAsset(string path) => true;
    }
}

namespace UnityEngine.ResourceManagement
{
    public class ResourceManager
    {
        public Func<IResourceLocation, string> InternalIdTransformFunc { get; set; }

        public string TransformInternalId(IResourceLocation location) =>
            InternalIdTransformFunc == null ? location.InternalId : InternalIdTransformFunc(location);
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation
    {
        string InternalId { get; }
        string PrimaryKey { get; }
    }

    public class ResourceLocationBase : IResourceLocation
    {
        public ResourceLocationBase(string name, string id)
        {
            PrimaryKey = name;
            InternalId = id;
        }

        public string InternalId { get; }
        public string PrimaryKey { get; }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public SceneInstance(Scene scene) { Scene = scene; }

        public Scene Scene { get; }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    // What a handle reports on: the stand-in's loads derive from it.
    internal abstract class AsyncOperationBase<TObject>
    {
        public TObject Result { get; protected set; }
        public AsyncOperationStatus Status { get; protected set; }
        public abstract float PercentComplete { get; }
    }

    public struct AsyncOperationHandle<TObject>
    {
        private readonly AsyncOperationBase<TObject> m_Operation;

        internal AsyncOperationHandle(AsyncOperationBase<TObject> operation) { m_Operation = operation; }

        public bool IsDone => m_Operation == null || m_Operation.Status != AsyncOperationStatus.None;
        public TObject Result => m_Operation != null ? m_Operation.Result : default;
        public float PercentComplete => IsDone ? 1f : m_Operation.PercentComplete;
    }
}
