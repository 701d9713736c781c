// Stand-in for Zenject (Extenject dependency injection): the scene's context, its installers, the scene loader that
// gives a loaded scene's context a parent container, and bindings to components found in the scenes.
namespace Zenject
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// The host creates it first in a scene's builder, so that its Awake runs before the other objects'. Awake creates
    /// the scene's container: a child of the container a ZenjectSceneLoader passed on (or of <see cref="ParentContainers"/>),
    /// else of the containers of the loaded scene contexts named in <see cref="ParentContractNames"/>, else a new root.
    /// It binds itself, its container and a <see cref="ZenjectSceneLoader"/>, injects and installs the installers (those
    /// in <see cref="Installers"/>, then every other MonoInstaller in the scene, in hierarchy order), injects every other
    /// MonoBehaviour in the scene (inactive ones too), then creates the NonLazy bindings and the IDisposable ones bound in
    /// its own container; these are disposed, last first, when the scene is unloaded.
    /// </summary>
    public sealed class SceneContext : MonoBehaviour
    {
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        /// <summary>Parents for the next scene context that wakes up (used once).</summary>
        public static IEnumerable<DiContainer> ParentContainers { get; set; }

        internal static Action<DiContainer> ExtraBindingsInstallMethod { get; set; }

        public DiContainer Container { get; private set; }

        public IEnumerable<MonoInstaller> Installers { get; set; } = Enumerable.Empty<MonoInstaller>();

        public IEnumerable<string> ContractNames { get; set; } = Enumerable.Empty<string>();

        public IEnumerable<string> ParentContractNames { get; set; } = Enumerable.Empty<string>();

        private void Awake()
        {
            var parent = ParentContainers?.FirstOrDefault();
            ParentContainers = null;
            var extraBindings = ExtraBindingsInstallMethod;
            ExtraBindingsInstallMethod = null;
            if (parent == null && ParentContractNames.Any())
            {
                parent = FindObjectsOfType<SceneContext>(true)
                             .FirstOrDefault(c => c != this && c.Container != null && c.ContractNames.Intersect(ParentContractNames).Any())
                             ?.Container ??
                         throw new ZenjectException($"No loaded scene context is named {string.Join(" or ", ParentContractNames)}.");
            }

            Container = parent?.CreateSubContainer() ?? new DiContainer();
            Container.Context = this;
            Container.BindInstance(this);
            Container.BindInstance(new ZenjectSceneLoader(Container));
            extraBindings?.Invoke(Container);

            var behaviours = gameObject.scene.GetRootGameObjects()
                .SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(true))
                .Where(b => b != this)
                .ToList();
            foreach (var installer in Installers.Concat(behaviours.OfType<MonoInstaller>()).Distinct().ToList())
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }

            foreach (var behaviour in behaviours.Where(b => !(b is MonoInstaller)))
            {
                Container.Inject(behaviour);
            }

            Container.ResolveRoots();
            _disposables.AddRange(Container.ResolveLocal(typeof(IDisposable)).Cast<IDisposable>());
        }

        private void OnDestroy()
        {
            foreach (var disposable in Enumerable.Reverse(_disposables))
            {
                try
                {
                    disposable.Dispose();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>The components of the type in the scene of the container's context first, then in the other loaded scenes.</summary>
        internal static IEnumerable<Component> FindInScenes(DiContainer container, Type type, bool includeInactive)
        {
            var first = container.Context ? container.Context.gameObject.scene : SceneManager.GetActiveScene();
            var others = Enumerable.Range(0, SceneManager.sceneCount).Select(SceneManager.GetSceneAt).Where(s => s != first && s.isLoaded);
            return others.Prepend(first)
                .SelectMany(scene => scene.GetRootGameObjects())
                .SelectMany(root => root.GetComponentsInChildren(type, includeInactive));
        }
    }

    /// <summary>Called by the scene context with its container injected, before the scene's behaviours are injected.</summary>
    public abstract class MonoInstaller : MonoBehaviour
    {
        [Inject]
        private DiContainer _container;

        protected DiContainer Container => _container;

        public abstract void InstallBindings();
    }

    public enum LoadSceneRelationship
    {
        /// <summary>The new scene's context gets no parent container from the loader.</summary>
        None,

        /// <summary>The new scene's container is a child of the loader's scene container.</summary>
        Child,
    }

    /// <summary>Bound in each scene context's container; loads scenes through the SceneManager (the host's scene builders).</summary>
    public sealed class ZenjectSceneLoader
    {
        private readonly DiContainer _container;

        internal ZenjectSceneLoader(DiContainer container) => _container = container;

        /// <summary>extraBindings are installed into the new scene's container before its installers.</summary>
        public AsyncOperation LoadSceneAsync(
            string sceneName,
            LoadSceneMode loadMode = LoadSceneMode.Single,
            Action<DiContainer> extraBindings = null,
            LoadSceneRelationship containerMode = LoadSceneRelationship.None)
        {
            SceneContext.ParentContainers = containerMode == LoadSceneRelationship.Child ? new[] { _container } : null;
            SceneContext.ExtraBindingsInstallMethod = extraBindings;
            var operation = SceneManager.LoadSceneAsync(sceneName, loadMode);
            if (operation != null) return operation;
            SceneContext.ParentContainers = null;
            SceneContext.ExtraBindingsInstallMethod = null;
            return operation;
        }
    }

    public partial class DiContainer
    {
        internal SceneContext Context { get; set; }

        /// <summary>What the bindings of this container (not its parents) give for the contract.</summary>
        internal List<object> ResolveLocal(Type contract)
        {
            var context = Request(contract, null, false);
            return _bindings.Where(b => b.Matches(context)).SelectMany(b => b.Provide(context)).Where(context.Fits).ToList();
        }
    }

    public partial class ConditionCopyNonLazyBinder
    {
        /// <summary>The first component of the concrete type (or the contract) in the scenes; see SceneContext.FindInScenes.</summary>
        public ConditionCopyNonLazyBinder FromComponentInHierarchy(bool includeInactive = true) =>
            FromMethodMultiple(context => Binding.ConcretesFor(context)
                .SelectMany(t => SceneContext.FindInScenes(Binding.Container, t, includeInactive)).Take(1).ToList());

        /// <summary>Every such component, inactive ones too.</summary>
        public ConditionCopyNonLazyBinder FromComponentsInHierarchy() =>
            FromMethodMultiple(context => Binding.ConcretesFor(context)
                .SelectMany(t => SceneContext.FindInScenes(Binding.Container, t, true)).Distinct().ToList());
    }
}
