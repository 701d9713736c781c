// Stand-in for TriLib 2 (TriLibCore, .Utils, .Extensions; asset-store package): reads Wavefront .obj files for real
// into a root GameObject named after the file with one child per object/group (`o`/`g`) holding a MeshFilter (the
// vertices its faces use, x mirrored into Unity's left-handed space) and a MeshRenderer, so renderer bounds are the
// model's. Other formats load as the bare root (a warning says so). The file is read on the call; the callbacks run on
// the player loop through the Dispatcher: next frame onProgress(0.5)+onLoad (or onError for an unreadable file), the
// frame after onProgress(1)+onMaterialsLoad.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TriLibCore.Utils;
using UnityEngine;

namespace TriLibCore
{
    public class AssetLoaderOptions
    {
        /// <summary>
        /// This stub ignores the timeout and reads the file at once on the calling thread; in
        /// TriLib a load running longer than this many seconds is cancelled and reported through
        /// onError.
        /// </summary>
        public int Timeout = 180;
        public bool ShowLoadingWarnings;
    }

    public class AssetLoaderContext
    {
        public string Filename;
        public AssetLoaderOptions Options;
        public GameObject WrapperGameObject;
        public GameObject RootGameObject;
    }

    public interface IContextualizedError
    {
        Exception GetInnerException();
    }

    internal sealed class ContextualizedError : Exception, IContextualizedError
    {
        public ContextualizedError(Exception inner) : base(inner.Message, inner) { }

        public Exception GetInnerException() => InnerException;
    }

    public static class AssetLoader
    {
        public static AssetLoaderOptions CreateDefaultLoaderOptions(bool generateAssets = false) => new AssetLoaderOptions();

        public static AssetLoaderContext LoadModelFromFile(string path, Action<AssetLoaderContext> onLoad = null,
            Action<AssetLoaderContext> onMaterialsLoad = null, Action<AssetLoaderContext, float> onProgress = null,
            Action<IContextualizedError> onError = null, GameObject wrapperGameObject = null, AssetLoaderOptions assetLoaderOptions = null)
        {
            var context = new AssetLoaderContext
            {
                Filename = path, Options = assetLoaderOptions ?? CreateDefaultLoaderOptions(), WrapperGameObject = wrapperGameObject
            };
            List<ObjGroup> groups = null;
            Exception error = null;
            try
            {
                if (!File.Exists(path)) throw new FileNotFoundException($"Model file not found: {path}", path);
                if (string.Equals(Path.GetExtension(path), ".obj", StringComparison.OrdinalIgnoreCase)) groups = ObjGroup.Read(path);
                else Debug.LogWarning($"TriLib stand-in reads .obj files only; '{path}' loads without geometry.");
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                error = e;
            }

            Dispatcher.CheckInstance();
            Dispatcher.InvokeAsync(() =>
            {
                if (error != null)
                {
                    onError?.Invoke(new ContextualizedError(error));
                    return;
                }
                context.RootGameObject = Build(Path.GetFileNameWithoutExtension(path), groups, wrapperGameObject);
                // Progress comes only as 0.5 here and then 1 a frame later; TriLib reports it in
                // steps as loading goes on.
                onProgress?.Invoke(context, 0.5f);
                onLoad?.Invoke(context);
                Dispatcher.InvokeAsync(() =>
                {
                    onProgress?.Invoke(context, 1f);
                    onMaterialsLoad?.Invoke(context);
                });
            });
            return context;
        }

        private static GameObject Build(string name, List<ObjGroup> groups, GameObject wrapper)
        {
            var root = new GameObject(name);
            if (wrapper != null) root.transform.SetParent(wrapper.transform, false);
            foreach (var group in groups ?? new List<ObjGroup>())
            {
                var child = new GameObject(group.Name);
                child.transform.SetParent(root.transform, false);
                // Only positions and triangles are set, and the renderer gets no material; TriLib
                // also imports the file's normals, UVs and materials.
                var mesh = new Mesh { name = group.Name, vertices = group.Vertices.ToArray() };
                mesh.SetTriangles(group.Triangles.ToArray(), 0);
                child.AddComponent<MeshFilter>().sharedMesh = mesh;
                child.AddComponent<MeshRenderer>();
            }
            return root;
        }

        private sealed class ObjGroup
        {
            public string Name;
            public readonly List<Vector3> Vertices = new List<Vector3>();
            public readonly List<int> Triangles = new List<int>();
            private readonly Dictionary<int, int> m_Local = new Dictionary<int, int>();

            // One group per `o`/`g` name that has faces (the file's name when it names none).
            public static List<ObjGroup> Read(string path)
            {
                var positions = new List<Vector3>();
                var groups = new List<ObjGroup>();
                var current = new ObjGroup { Name = Path.GetFileNameWithoutExtension(path) };
                foreach (var raw in File.ReadLines(path))
                {
                    var parts = raw.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 0) continue;
                    switch (parts[0])
                    {
                        case "v" when parts.Length >= 4:
                            positions.Add(new Vector3(-Number(parts[1]), Number(parts[2]), Number(parts[3])));
                            break;
                        case "o":
                        case "g":
                            var name = parts.Length > 1 ? string.Join(" ", parts.Skip(1)) : "default";
                            if (name != current.Name) current = groups.Find(g => g.Name == name) ?? new ObjGroup { Name = name };
                            break;
                        case "f" when parts.Length >= 4:
                            if (!groups.Contains(current)) groups.Add(current);
                            var corners = parts.Skip(1).Select(p => current.Corner(p, positions)).ToArray();
                            for (var i = 1; i + 1 < corners.Length; i++)
                                current.Triangles.AddRange(new[] { corners[0], corners[i + 1], corners[i] });
                            break;
                    }
                }
                return groups;
            }

            private int Corner(string token, List<Vector3> positions)
            {
                var index = int.Parse(token.Split('/')[0], CultureInfo.InvariantCulture);
                index = index < 0 ? positions.Count + index : index - 1;
                if (index < 0 || index >= positions.Count) throw new FormatException($"Face refers to missing vertex {token}.");
                if (!m_Local.TryGetValue(index, out var local))
                {
                    m_Local[index] = local = Vertices.Count;
                    Vertices.Add(positions[index]);
                }
                return local;
            }

            private static float Number(string s) => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}

namespace TriLibCore.Utils
{
    // Runs actions on the player loop (TriLib hands its results to the main thread through it).
    public sealed class Dispatcher : MonoBehaviour
    {
        private static Dispatcher s_Instance;
        private static readonly Queue<Action> s_Queue = new Queue<Action>();

        public static void CheckInstance()
        {
            if (s_Instance) return;
            var go = new GameObject("TriLibDispatcher");
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<Dispatcher>();
        }

        internal static void InvokeAsync(Action action)
        {
            lock (s_Queue) s_Queue.Enqueue(action);
        }

        private void Update()
        {
            Action[] actions;
            lock (s_Queue)
            {
                actions = s_Queue.ToArray();
                s_Queue.Clear();
            }
            foreach (var action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}

namespace TriLibCore.Extensions
{
    public static class GameObjectExtensions
    {
        // The world bounds of every renderer in the hierarchy (a point at the object's position when it has none).
        public static Bounds CalculateBounds(this GameObject gameObject)
        {
            var renderers = gameObject.GetComponentsInChildren<Renderer>();
            if (renderers.Length == 0) return new Bounds(gameObject.transform.position, Vector3.zero);
            var bounds = renderers[0].bounds;
            foreach (var renderer in renderers) bounds.Encapsulate(renderer.bounds);
            return bounds;
        }
    }
}
