// Stand-in for UnityEngine.SceneManagement's SceneManager (Unity engine): scenes are built by builders the host
// registers by name (Engine.RegisterSceneBuilder; build index = registration order); loads run at the start of the
// next frame, single mode destroys the other scenes' objects (not DontDestroyOnLoad ones), additive keeps them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Runs queued loads and unloads when the player loop calls ProcessPending, and only there. A
    /// single-mode load first unloads every listed scene, and each unload raises sceneUnloaded.
    /// Until the builder returns, new objects go to the scene being built.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action<Scene>> s_Builders = new Dictionary<string, Action<Scene>>();
        private static readonly List<string> s_BuildOrder = new List<string>();
        private static readonly List<SceneData> s_Scenes = new List<SceneData>();
        private static readonly List<(AsyncOperation op, Action run)> s_Pending = new List<(AsyncOperation, Action)>();
        private static SceneData s_Active;
        private static SceneData s_Building;
        private static SceneData s_DontDestroyOnLoad;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount => s_Scenes.Count;

        internal static SceneData DontDestroyOnLoadScene =>
            s_DontDestroyOnLoad ??= new SceneData { name = "DontDestroyOnLoad", isLoaded = true };

        internal static SceneData SceneForNewObjects => s_Building ?? ActiveData;

        private static SceneData ActiveData
        {
            get
            {
                if (s_Active == null)
                {
                    s_Active = new SceneData { name = "Untitled", isLoaded = true };
                    s_Scenes.Add(s_Active);
                }
                return s_Active;
            }
        }

        internal static void RegisterBuilder(string name, Action<Scene> build)
        {
            if (!s_Builders.ContainsKey(name)) s_BuildOrder.Add(name);
            s_Builders[name] = build;
        }

        public static Scene GetActiveScene() => new Scene(ActiveData);

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || !scene.isLoaded || scene.Data == s_DontDestroyOnLoad) return false;
            var old = s_Active;
            s_Active = scene.Data;
            if (old != s_Active) activeSceneChanged?.Invoke(new Scene(old), scene);
            return true;
        }

        public static Scene GetSceneAt(int index) => new Scene(s_Scenes[index]);

        public static Scene GetSceneByName(string name) =>
            new Scene(s_Scenes.FirstOrDefault(s => s.name == name || new Scene(s).path == name));

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var name = sceneName;
            if (name != null && !s_Builders.ContainsKey(name) && name.EndsWith(".unity")) name = System.IO.Path.GetFileNameWithoutExtension(name);
            if (name == null || !s_Builders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var op = new AsyncOperation { m_Progress = 0.9f };
            s_Pending.Add((op, () => Load(name, mode)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.IsValid() || !scene.isLoaded || s_Scenes.Count(s => s.isLoaded) <= 1)
            {
                Debug.LogWarning($"Scene '{scene.name}' can't be unloaded: it is not loaded, or it is the last loaded scene.");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add((op, () => Unload(scene.Data)));
            return op;
        }

        // Called by the player loop at the start of a frame.
        internal static void ProcessPending()
        {
            foreach (var pending in s_Pending.ToArray())
            {
                // An operation with allowSceneActivation off stays queued but doesn't hold back
                // later ones, whereas Unity holds later operations behind it.
                if (!pending.op.allowSceneActivation) continue;
                s_Pending.Remove(pending);
                pending.run();
                pending.op.Complete();
            }
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            var data = new SceneData { name = name, buildIndex = s_BuildOrder.IndexOf(name) };
            var scene = new Scene(data);
            var oldActive = s_Active;
            if (mode == LoadSceneMode.Single)
            {
                s_Active = null;
                foreach (var old in s_Scenes.ToArray()) Unload(old);
                s_Active = data;
            }
            s_Scenes.Add(data);
            var previousBuilding = s_Building;
            s_Building = data;
            Lifecycle.BeginDefer();
            try
            {
                s_Builders[name](scene);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = previousBuilding;
                data.isLoaded = true;
                Lifecycle.EndDefer();
            }
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(new Scene(oldActive), scene);
            else if (s_Active == null) SetActiveScene(scene);
            sceneLoaded?.Invoke(scene, mode);
        }

        private static void Unload(SceneData data)
        {
            if (!data.isLoaded) return;
            foreach (var root in data.roots.ToArray()) Lifecycle.DestroyNow(root);
            data.isLoaded = false;
            s_Scenes.Remove(data);
            if (s_Active == data)
            {
                s_Active = null;
                var next = s_Scenes.FirstOrDefault(s => s.isLoaded);
                if (next != null) SetActiveScene(new Scene(next));
            }
            sceneUnloaded?.Invoke(new Scene(data));
        }

        // When the player quits: the objects of every scene destroyed, the last loaded first, then the DontDestroyOnLoad ones.
        internal static void DestroyAll()
        {
            foreach (var data in s_Scenes.ToArray().Reverse().Append(s_DontDestroyOnLoad))
                foreach (var root in data?.roots.ToArray() ?? Array.Empty<GameObject>()) Lifecycle.DestroyNow(root);
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Scenes.Clear();
            s_Active = s_Building = s_DontDestroyOnLoad = null;
        }
    }
}
